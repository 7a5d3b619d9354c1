/*
 * Holds the most recent communication error code and text in static fields shared across the whole
 * process. Any caller can overwrite them through the setters.
 */
namespace Mibelix.Banco.Comm
{
    public static class CommError
    {
        private static mibelixCommFehler fCode;
        private static string fText;

        public static mibelixCommFehler Code
        {
            get { return fCode; }
            set { fCode = value; }
        }

        public static string Text
        {
            get { return fText; }
            set { fText = value; }
        }
    }
}
