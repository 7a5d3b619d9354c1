/*
 * Gathers the errors raised during a screen-scraping bank dialog and writes each one to the Log
 * output. Callers set scraping before StartLog, which writes a header with the DLL version, bank
 * code, root URL and partly masked credentials. Errors build up in a private list of ErrorClass
 * entries, which callers read back by count, by index, by match or as the last entry until Clear
 * empties it. GetLog returns the text collected in logWriter and then resets it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Mibelix.Banco.Scraping
{
    public class MibelixError
    {
      
        /// <summary>
        /// StartLog reads Zugang and _RootUrl through this field, so scraping must be set before
        /// that call.
        /// </summary>
        MibelixScraper _scraping;

        
        public MibelixScraper scraping {
            get { return _scraping; }

            set { _scraping = value; }

        }


        public string Code { get; set; }
        public string ErrorText { get; set; }

       

        public void StartLog()
        {
            // ********* Allgemeine Infos ***********
            Log.NewLine();
            Log.NewLine(); 
            Log.Separator();
            Log.WriteDirect("_______________Neuer Dialog_____________________");
            Assembly assem = Assembly.GetExecutingAssembly();
            // ProductVersion comes from the file version resource of the running assembly, which
            // is found through its file path.
            System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(assem.Location);
            String ver = fileVersionInfo.ProductVersion;
            Log.WriteValue("DLL-Version: ", ver);

            Log.WriteValue("Modus", "Online/über Screenscraping");
            Log.WriteValue("BLZ", "\"" + scraping.Zugang.BLZ+"\"");
            Log.WriteValue("URL", "\"" + scraping._RootUrl + "\"");

            // Username
            String maskedValue = scraping.Zugang.Username;
            // Each masking block has its own empty catch, so a null or too-short value skips only
            // that log line and the rest of the header is still written.
            try
            {
                if (scraping.Zugang.Username.Length > 5)
                {
                    // Keeps the first Length - 5 characters and appends the same number of
                    // asterisks, so an 8-character name logs as its first 3 characters plus "***".
                    maskedValue = maskedValue.Substring(0, maskedValue.Length - 5) + new String('*', maskedValue.Length - 5);
                }
                else
                {
                    maskedValue = new String('*', maskedValue.Length);
                }
                Log.WriteValue("Username", "\"" + maskedValue + "\"");
            }
            catch { }

            // AccountNr
            maskedValue = scraping.Zugang.AccountNr;
            try
            {
                if (scraping.Zugang.AccountNr.Length > 8)
                {
                    // Keeps the first and last four characters visible, so a 10-digit number logs
                    // as 4 digits, then "**", then 4 digits.
                    maskedValue = maskedValue.Substring(0, 4) + new String('*', maskedValue.Length - 8) + maskedValue.Substring(maskedValue.Length - 4);
                }
                else if (scraping.Zugang.AccountNr.Length > 5)
                {
                    // For 6 to 8 characters, keeps the first four and stars the rest, so 7
                    // characters give 4 digits plus "***".
                    maskedValue = maskedValue.Substring(0, 4) + new String('*', maskedValue.Length - 4);
                }
                else
                {
                    maskedValue = new String('*', maskedValue.Length);
                }
                Log.WriteValue("Kontonummer", "\"" + maskedValue + "\"");
            }
            catch { }

            // SubAccountNr
            maskedValue = scraping.Zugang.SubAccountNr;
            try
            {
                if (scraping.Zugang.SubAccountNr.Length > 4)
                {
                    maskedValue = new String('x', maskedValue.Length - 4) + maskedValue.Substring(maskedValue.Length - 4);
                }
                else
                {
                    // A one-character value stays visible as it is. An empty value makes the
                    // repeat count -1, which throws inside the try and is swallowed, so nothing is
                    // logged.
                    maskedValue = new String('x', maskedValue.Length - 1) + maskedValue.Substring(maskedValue.Length - 1);
                }
                Log.WriteValue("Unterkontonummer", "\"" + maskedValue + "\"");
            }
            catch { }
            Log.WriteValue("Branch", "\"" + scraping.Zugang.Branch + "\"");

        }

        /// <summary>
        /// Entries are kept oldest first, and GetLastError and GetLastErrorCode read the final one.
        /// </summary>
        List<ErrorClass> _errors = new List<ErrorClass>();

        public void Clear()
        {
            if (_errors != null)
                _errors.Clear();

            // Only non-empty values are reset, so a null ErrorText or Code stays null and does not
            // become "".
            if (!String.IsNullOrEmpty(ErrorText))
                ErrorText = "";

            if (!String.IsNullOrEmpty(Code))
                Code = "";

        }


        public void AddError(String errorMessage, int errorCode)
        {
            _errors.Add(new ErrorClass
            {
                Message = errorMessage,
                Code = errorCode
            });
            // The message and "Code: " are joined with no separator, so the message text runs
            // straight into the code label.
            Log.Error(errorMessage + "Code: " + errorCode);
        }

        public void AddError(String errorMessage, int errorCode,int schritt)
        {
            _errors.Add(new ErrorClass
            {
                Message = errorMessage,
                Code = errorCode
            });
            // Writes the step number on its own line before the message.
            Log.Error("Schritt " + schritt);
            Log.Error(errorMessage + "Code: " + errorCode);
        }

        public String GetLog()
        {
            // Because the content is returned and then cleared, each call gives only the text
            // written since the previous call.
            String logFile = logWriter.LogContent;
            logWriter.LogContent = "";
            return logFile;
        }

        public int GetCount()
        {
            return _errors.Count;
        }

        public ErrorClass GetErrorAt(int index)
        {
            return _errors[index];
        }

        public bool Contains(string errorMessage, int errorCode) {
            ErrorClass error = new ErrorClass
            {
                Message = errorMessage,
                Code = errorCode
            };

            // Matches only when both the code and the message are equal, and the message
            // comparison is case-sensitive.
            if (_errors.Exists(e => e.Code == error.Code && e.Message == error.Message))
                return true;
            else
                return false;
        }
       
        public String GetLastError()
        {  
            // Returns null for an empty list, while GetLastErrorCode returns "" in that case.
            if (_errors.Count > 0)
                return _errors[_errors.Count - 1].Message;
            else return null;
        }

        public String GetLastErrorCode()
        {
            if (_errors.Count > 0)
                return _errors[_errors.Count - 1].Code.ToString();
            else return "";
        }
       
        public class ErrorClass
        {
            public int Code { get; set; }
            public String Message { get; set; }
        }
    }
}
