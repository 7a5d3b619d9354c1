// Stand-in for the COM server of the banking program's interface DaldaTra (outside code, not on
// this machine, and no COM here). It takes the place of the creatable class DaldaTraClass of the
// interop Interop.DaldaTra, so `new DaldaTra.DaldaTraClass()` creates it directly. Like the real
// component it needs an accepted licence key first; this stand-in refuses every key, so every
// call behind the licence fails.
namespace DaldaTra
{
    using System;

    public class DaldaTraClass : DaldaTra
    {
        private string mFehler = "";

        public string Version
        {
            get { return "7.0.0"; }
        }

        public bool SetLicenseKey(ref string Key)
        {
            mFehler = "Der Lizenzschlüssel ist ungültig.";
            return false;
        }

        public clsUser User()
        {
            throw new InvalidOperationException(Error().Text());
        }

        public clsError Error()
        {
            return new Fehler(mFehler == "" ? "Kein Lizenzschlüssel gesetzt." : mFehler);
        }

        public clsKonten Konten()
        {
            throw new InvalidOperationException(Error().Text());
        }

        private class Fehler : clsError
        {
            private readonly string mText;

            public Fehler(string text)
            {
                mText = text;
            }

            public string Text()
            {
                return mText;
            }
        }
    }
}
