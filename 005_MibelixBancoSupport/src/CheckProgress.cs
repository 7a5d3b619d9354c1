using System;
using System.IO;

namespace Mibelix.Banco.Support
{
    /// <summary>
    /// Fortschritt des Protokolls im Fenster MibelixProgress (WPF). Wo es WPF nicht gibt (Mono),
    /// entsteht das Protokoll ohne Fenster; das Fenster wird darum nur über dynamic angesprochen.
    /// </summary>
    internal class CheckProgress
    {
        private readonly dynamic mWin;

        public CheckProgress(string Titel, string Text)
        {
            try
            {
                mWin = Fenster(Titel, Text);
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is TypeLoadException)
            {
            }
        }

        private static object Fenster(string Titel, string Text)
        {
            return new Option.MibelixProgress(Titel, Text);
        }

        public double MinWidth
        {
            set { if (mWin != null) mWin.MinWidth = value; }
        }

        public double Progress
        {
            set { if (mWin != null) mWin.Progress = value; }
        }

        public void Show()
        {
            if (mWin != null) mWin.Show();
        }

        public void Close()
        {
            if (mWin != null) mWin.Close();
        }
    }
}
