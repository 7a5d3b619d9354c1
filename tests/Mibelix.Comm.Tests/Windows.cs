using System.Text;
using System.Threading;

namespace Mibelix.Banco.Comm
{
    /// <summary>
    /// Plain replacement of the connection window for Mono (no WPF): ShowDialog starts the exchange
    /// as ConnWin's Loaded handler does and returns when MibelixComm closes the window, or after 20 s,
    /// as a user would cancel a hanging window. The lines shown are collected in Text.
    /// </summary>
    public class ConnWin
    {
        private readonly ManualResetEventSlim mClosed = new ManualResetEventSlim();
        private readonly StringBuilder mText = new StringBuilder();

        public MibelixComm Comm { get; set; }

        public static string LastText { get; private set; }

        public void AppendText(string Text)
        {
            lock (mText) mText.Append(Text + "\n");
        }

        public void DoClose()
        {
            mClosed.Set();
        }

        public bool? ShowDialog()
        {
            if (Comm != null) Comm.StartSend();
            mClosed.Wait(20000);
            lock (mText) LastText = mText.ToString();
            return false;
        }
    }

    /// <summary>
    /// Plain replacement of the code dialog: answers with the code the test puts into NextCode;
    /// null stands for cancel.
    /// </summary>
    public class frmPicIt
    {
        public static string NextCode;

        public string Code { get; private set; }
        public bool Result { get; private set; }

        public bool? ShowDialog()
        {
            Code = NextCode;
            Result = NextCode != null;
            return Result;
        }
    }
}
