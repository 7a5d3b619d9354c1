/*
 * Collects log text in memory rather than writing a file. Each static Log helper formats a message
 * with timestamps, headers or padding and hands it to the one shared logWriter, which appends it
 * to the static LogContent string. The IsMobile flag decides whether each appended entry gets an
 * extra leading line break. doLogError takes a separate route through writeLog, which adds that
 * leading break every time. Callers read LogContent to get the accumulated text.
 */
using System;
using System.IO;

namespace Mibelix.Banco.Scraping
{
    public class logWriter
    {
        private static bool DoSaveLogFile = false;
        private static logWriter singleton;

    	public static bool IsMobile { get; set; }

        /// <summary>
        /// Creates the writer on the first read and returns that same object afterwards, so every
        /// Log helper appends through one instance.
        /// </summary>
        public static logWriter Instance
        {
            get
            {
                return (logWriter.singleton == null) ?
                    (logWriter.singleton = new logWriter()) :
                    logWriter.singleton;
            }
        }
        /// <summary>
        /// Only grows here: each append builds a new, longer string, and nothing in these classes
        /// clears it.
        /// </summary>
        public static string LogContent = "";


        /// <summary>
        /// Writes a separator, the message and the stack trace through writeLog, so each piece gets
        /// a leading CRLF whatever IsMobile is; a null exception throws here.
        /// </summary>
        public void doLogError(Exception ex)
        {
            writeLog("++++++++++++++++++++++++++++");
            writeLog(ex.Message.ToString());
            writeLog(ex.StackTrace);
        }

        /// <summary>
        /// WriteLine adds Environment.NewLine after the text, so "abc" is appended as "\r\nabc\r\n"
        /// on Windows.
        /// </summary>
        private void writeLog(string erg)
        {
            var elementParams = new StringWriter();

            elementParams.WriteLine("\r\n" + erg);
            LogContent += elementParams.ToString();
            elementParams.Flush();
            elementParams.Close();

        }

        /// <summary>
        /// Same as writeLog, except that the leading CRLF is only added when IsMobile is set: for
        /// "x" it appends "x\r\n" normally and "\r\nx\r\n" on mobile.
        /// </summary>
        public void writeElementParameters(string p)
        {
            var elementParams = new StringWriter();

			if (IsMobile)
			{
				elementParams.WriteLine("\r\n" + p);
			}
			else
			{
				elementParams.WriteLine(p);
			}
                            
            LogContent += elementParams.ToString();
            elementParams.Flush();
            elementParams.Close();

        }

    }

    

    public static class Log
    {
        //********************************************************************************************************
        public static void NewLine()
        {
            // Passing a newline that WriteLine then ends with a second newline leaves one blank
            // line, or two with IsMobile.
            logWriter.Instance.writeElementParameters(Environment.NewLine);
        }
        //********************************************************************************************************
        public static void Separator()
        {
            logWriter.Instance.writeElementParameters("________________________________________________");
        }
        //********************************************************************************************************
        public static void Write(string message)
        {
            // DateTime.Now.ToString() uses the current culture's date and time format, so the
            // timestamp layout varies by machine settings.
            logWriter.Instance.writeElementParameters(DateTime.Now.ToString() + ": " + message);
        }
        //********************************************************************************************************
        public static void WriteDirect(string message)
        {
            logWriter.Instance.writeElementParameters(message);
        }
        //********************************************************************************************************
        public static void Error(string message)
        {
            // The trailing empty string becomes a bare line break, which separates the error block
            // from the next entry.
            logWriter.Instance.writeElementParameters("_____ " + DateTime.Now.ToString() + " ERROR _______");
            logWriter.Instance.writeElementParameters(message);
            logWriter.Instance.writeElementParameters("");
        }
        //********************************************************************************************************
        public static void WriteValue(string message)
        {
            // PadLeft(20) right-aligns into 20 characters: "42" becomes 18 spaces then "42", while
            // longer text is left unchanged; a null message throws.
            logWriter.Instance.writeElementParameters(message.PadLeft(20));
        }
        //********************************************************************************************************
        public static void WriteValue(string message, string Value)
        {
            // PadRight(20) gives the label a fixed 20-character column so values line up: "Saldo"
            // gets 15 trailing spaces before Value.
            logWriter.Instance.writeElementParameters(
                 message.PadRight(20) + Value);
        }
        //********************************************************************************************************
        public static void WriteValueNachricht(string message, string Value)
        {
            // Uses a narrower 7-character right-aligned prefix than WriteValue.
            logWriter.Instance.writeElementParameters(
                 message.PadLeft(7) + Value);
        }
        //********************************************************************************************************
        public static void WriteRead(string header, string message)
        {
            logWriter.Instance.writeElementParameters("_____ " + DateTime.Now.ToString() + " Empfangen " + header + "_______");
            logWriter.Instance.writeElementParameters(message);
            // The "\n" entry plus WriteLine's own newline, followed by the empty entry, leaves
            // several blank lines after a received block.
            logWriter.Instance.writeElementParameters("\n");
            logWriter.Instance.writeElementParameters("");
        }
        //********************************************************************************************************
        //********************************************************************************************************
        public static void WriteLog(string header, string message)
        {
            {
                // Ends with two empty entries, giving two blank lines after the block.
                logWriter.Instance.writeElementParameters("_____ " + DateTime.Now.ToString() + "  " + header + "_______");
                logWriter.Instance.writeElementParameters(message);
                logWriter.Instance.writeElementParameters("");
                logWriter.Instance.writeElementParameters("");
            }
        }
        //********************************************************************************************************
        //********************************************************************************************************
        public static void WriteLog(string message)
        {
            {
                logWriter.Instance.writeElementParameters(DateTime.Now.ToString() + "  " + message);
            }
        }
        //********************************************************************************************************
        public static void WriteSend(string typ, string header, string message)
        {
            logWriter.Instance.writeElementParameters("_____ " + DateTime.Now.ToString() + " " + typ + " " + header + "_______");
            logWriter.Instance.writeElementParameters(message);
            logWriter.Instance.writeElementParameters("");
            logWriter.Instance.writeElementParameters("");

        }
        //********************************************************************************************************
        public static void WriteSendDoConnect(string typ, string header, string message)
        {
            // Same header and body as WriteSend, but ends with a single empty entry, so only one
            // blank line follows.
            logWriter.Instance.writeElementParameters("_____ " + DateTime.Now.ToString() + " " + typ + " " + header + "_______");
            logWriter.Instance.writeElementParameters(message);
            logWriter.Instance.writeElementParameters("");
        }
        //********************************************************************************************************
        //********************************************************************************************************
    }
}
