/*
 * Appends text lines to the file named by the static Path through a lazily created shared
 * instance. Each write opens, appends to and closes the file, so nothing stays open between calls.
 */
namespace ValraFen
{
    using System;
    using System.IO;

    public class logWriter
    {
        /// <summary>
        /// Must hold a file path before the first write, since StreamWriter rejects an empty path.
        /// </summary>
        public static string Path = "";
        private static logWriter singleton;

        public static logWriter Instance
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new logWriter();
                }
                return singleton;
            }
        }

        public void doLogError(Exception ex)
        {
            this.writeLog("++++++++++++++++++++++++++++");
            // The message and stack trace follow a plus-sign marker line.
            this.writeLog(ex.Message.ToString());
            this.writeLog(ex.StackTrace);
        }

        private void writeLog(string erg)
        {
            // The true argument appends instead of overwriting and creates the file if it is
            // missing.
            StreamWriter writer = new StreamWriter(Path, true);
            writer.WriteLine(erg);
            writer.Flush();
            writer.Close();
        }

        public void writeElementParameters(string p)
        {
            StreamWriter writer = new StreamWriter(Path, true);
            writer.WriteLine(p);
            writer.Flush();
            writer.Close();
        }
    }
}
