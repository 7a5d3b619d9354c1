/*
 * An on-screen keyboard control that lays out 26 key buttons in three rows and raises
 * mibelixKeyPressEvent with the character of the clicked key. Two flags, shift and digit mode, are
 * toggled by the two designer buttons. Each toggle calls DoResize, which repositions every key
 * from the current size and also rewrites all labels, so layout and labels are refreshed together.
 * A key click reads the button's label and lowercases it in letter mode without shift.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace alteTix
{
    public partial class alteTix : UserControl
    {
        /// <summary>
        /// Subscribers receive the pressed character as a string in the event args.
        /// </summary>
        public delegate void mibelixKeyPress(object sender, mibelixKeyPressEventArgs e);
        public event mibelixKeyPress mibelixKeyPressEvent;

        public class mibelixKeyPressEventArgs : EventArgs
        {
            private string mKey;

            public mibelixKeyPressEventArgs(string Key)
            {
                mKey=Key;
            }

            public string Key
            { get { return mKey; } }
        }


        /// <summary>
        /// Raises the event only when at least one handler is attached.
        /// </summary>
        protected virtual void OnMyEvent(mibelixKeyPressEventArgs e)
        {
            if (mibelixKeyPressEvent != null) mibelixKeyPressEvent(this, e);
        }
        

        #region "Variablen"
        private bool mbShift = false;
        private bool mbZiffern = false;
        #endregion

        public alteTix()
        {
            InitializeComponent();

            // Slot 0 stays empty, so key i shows character i-1 of the label strings; keys live in
            // slots 1 to 26.
            mTasten = new System.Windows.Forms.Button[27];
            for (int i = 1; i < 27; i++)
            {
                mTasten[i] = new System.Windows.Forms.Button();
                mTasten[i].Height = 28;
                mTasten[i].Width = 28;
                mTasten[i].Name = "Taste"+i.ToString();
                mTasten[i].BackColor = cmdShift.BackColor;
                mTasten[i].Click += Tasten_Click;
                this.Controls.Add(mTasten[i]);
            }
            DoResize();
        }

        private void alteTix_Resize(object sender, EventArgs e)
        {
            // Autoscaling can resize the control inside InitializeComponent, before the
            // constructor has made the keys; the size set by the parent lays them out.
            if (mTasten != null) DoResize();
        }

        private void DoResize()
        {
            // The width is split into ten columns and the height into three rows. For example, 200
            // by 185 gives columns of 20 and rows of 61: row one sits at Left 0 to 180, row two at
            // 10 to 170, and row three at 30 to 150.
            int aBreite = (this.Size.Width / 10);
            int aHeight = this.Size.Height / 3;
            // Row one's Top is never set here, so it stays at 0.
            for (int i = 1; i < 11; i++)
            {
                mTasten[i].Left = (aBreite * i) - aBreite;
            }

            for (int i = 11; i < 20; i++)
            {
                // Row two is offset by half a column; row three starts one column further in,
                // leaving room for the mode button at Left 0.
                mTasten[i].Left = (aBreite * (i-11))+(aBreite/2);
                mTasten[i].Top = aHeight;
            }

            for (int i = 20; i < 27; i++)
            {
                mTasten[i].Left = (aBreite * (i - 19))+(aBreite/2);
                mTasten[i].Top = aHeight*2;
            }

            cmdShift.Top = aHeight * 2;
            // Shift sits after the last row-three key; the mode button keeps its designer Left.
            cmdShift.Left = aBreite * 8 + (aBreite / 2);
            cmdModus.Top = aHeight * 2;

            if (mbZiffern)
            {
                // 26 characters, one per key. "&" is shown as "&&" because a single ampersand in
                // button text marks a mnemonic and would not be displayed.
                string strZiffern = "1234567890!$%&/()=?*+-,.;:";
                for (int i = 1; i < 27; i++)
                {
                    if(strZiffern.Substring(i-1, 1) == "&") mTasten[i].Text = "&&";
                    else
                    mTasten[i].Text = strZiffern.Substring(i - 1, 1);
                }
                cmdModus.Text = "ABC";
                ToolTip.SetToolTip(cmdModus, "Auf Buchstaben umschalten");
            }
            else
            {
                // Letters are in rows of 10, 9 and 7, matching the three layout loops.
                string strText = "QWERTZUIOPASDFGHJKLYXCVBNM";
                for (int i = 1; i < 27; i++)
                {
                    mTasten[i].Text = strText.Substring(i-1, 1);
                }
                cmdModus.Text = "123";
                ToolTip.SetToolTip(cmdModus, "Auf Ziffern und Sonderzeichen umschalten");
            }
            if (mbShift)
            {
                // The tooltips name the case that a click switches to, not the current one.
                this.cmdShift.Text = Char.ConvertFromUtf32(0xF2);
                ToolTip.SetToolTip(cmdShift, "Auf Klein-Buchstaben umschalten");
            }
            else
            {
                this.cmdShift.Text = Char.ConvertFromUtf32(0xF1);
                ToolTip.SetToolTip(cmdShift, "Auf Groß-Buchstaben umschalten");
            }
        }

        private void cmdModus_Click(object sender, EventArgs e)
        {
            mbZiffern=!mbZiffern;
            DoResize();
        }

        private void cmdShift_Click(object sender, EventArgs e)
        {
            mbShift = !mbShift;
            DoResize();
        }

        private void Tasten_Click(object sender, EventArgs e)
        {
            Button btnTaste;
            btnTaste = (Button)sender;
            string strTaste = btnTaste.Text;
            // Undoes the doubled ampersand, so subscribers receive "&".
            if (strTaste == "&&") strTaste = "&";
            // Labels are upper case, so lowering applies only in letter mode without shift;
            // digit-mode symbols pass through unchanged.
            if (!mbZiffern & !mbShift) strTaste = strTaste.ToLower();
            OnMyEvent(new mibelixKeyPressEventArgs(strTaste));
        }

        private void alteTix_Load(object sender, EventArgs e)
        {

        }
    }
}
