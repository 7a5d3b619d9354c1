/*
 * Formats log entries and appends them through the shared logWriter, one call per output line.
 * Entry methods write a timestamped header, the message and blank separator lines, and the value
 * methods align text into columns.
 */
namespace ValraFen
{
    using System;

    public static class Log
    {
        public static void Error(string message)
        {
            // The header carries DateTime.Now in the current culture's default format, and one
            // blank line follows the message.
            logWriter.Instance.writeElementParameters("_____ " + DateTime.Now.ToString() + " ERROR _______");
            logWriter.Instance.writeElementParameters(message);
            logWriter.Instance.writeElementParameters("");
        }

        public static void Separator()
        {
            logWriter.Instance.writeElementParameters("___________________________________");
        }

        public static void Write(string message)
        {
            logWriter.Instance.writeElementParameters(message);
        }

        public static void WriteRead(string header, string message)
        {
            logWriter.Instance.writeElementParameters("_____ " + DateTime.Now.ToString() + " Empfangen " + header + "_______");
            logWriter.Instance.writeElementParameters(message);
            logWriter.Instance.writeElementParameters("");
            // Two blank lines close received and sent blocks, one more than after errors.
            logWriter.Instance.writeElementParameters("");
        }

        public static void WriteSend(string typ, string header, string message)
        {
            // typ takes the place of the fixed word that WriteRead puts in its header.
            logWriter.Instance.writeElementParameters("_____ " + DateTime.Now.ToString() + " " + typ + " " + header + "_______");
            logWriter.Instance.writeElementParameters(message);
            logWriter.Instance.writeElementParameters("");
            logWriter.Instance.writeElementParameters("");
        }

        public static void WriteValue(string message)
        {
            // PadLeft(20) right-aligns short text in a 20-character field, so "abc" becomes 17
            // spaces then "abc"; longer text is written unchanged.
            logWriter.Instance.writeElementParameters(message.PadLeft(20));
        }

        public static void WriteValue(string message, string Value)
        {
            // Values start at column 31 when the label is under 30 characters, so "Port" gets 26
            // spaces; longer labels are not cut and the value follows directly.
            logWriter.Instance.writeElementParameters(message.PadRight(30) + Value);
        }
    }
}
