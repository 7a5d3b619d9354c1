using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibelix.Banco.Parser
{
    public class MibelixHbciText
    {
        private IList<string> sText;
        private int ind = -1;
        public MibelixHbciText() { sText = new List<string>(); }
        public MibelixHbciText(string s)
        {
            sText = new List<string>();
            Parse(s);
        }

        public void Add(string sValue)
        {
            if (sValue.Trim() != "") sText.Add(sValue);
        }

        /// <summary>
        /// Splits into iLen-wide pieces. A shorter last piece makes Substring throw, and the catch
        /// adds the remainder: ABCDEFG with iLen 3 gives ABC, DEF, G.
        /// </summary>
        public void Add(string sValue, int iLen)
        {
            if (sValue.Trim() != "")
            {
                int i=0;
                try
                {
                    for (i = 0; i < sValue.Length; i+=iLen)
                    {
                        sText.Add(sValue.Substring(i, iLen));
                    }
                }
                catch
                {
                    sText.Add(sValue.Substring(i));
                }
            }
        }

        public string Get
        {
            get
            {
                ind++;
                return GetText();
            }
        }

        public string GetText(int i)
        {
            if (sText.Count > i && i > -1)
                return sText[i];
            else
                return "";
        }
        /// <summary>
        /// An index at or beyond Count appends at the end instead of placing the value at position
        /// i.
        /// </summary>
        public void SetText(int i, string s)
        {
            if (sText.Count > i)
                sText[i] = s;
            else
                sText.Add(s);
        }

        public string GetFirst()
        {
            ind = 0;
            return GetText();
        }
        public string GetLast()
        {
            ind = sText.Count - 1;
            return GetText();
        }
        public string GetNext()
        {
            ind++;
            return GetText();
        }
        public string GetPrevious()
        {
            ind--;
            return GetText();
        }
        public string GetAll(char cTrenn = '\0')
        {
            return string.Join(cTrenn.ToString(), sText.ToArray());
        }
        public string GetAll(string sTrenn)
        {
            return string.Join(sTrenn, sText.ToArray());
        }

        /// <summary>
        /// Setting replaces all lines with just the value, or with none if it is blank; getting
        /// concatenates the lines without a separator.
        /// </summary>
        public string AsString
        {
            get { return string.Join("", sText.ToArray()); }
            set
            {
                sText = new List<string>();
                Add(value);
            }
        }

        public int Count
        {
            get { return sText.Count; }
        }
        #region private methods
        private string GetText()
        {
            if (sText.Count > ind && ind > -1)
                return sText[ind];
            else
            {
                ind = -1;
                return "";
            }
        }
        /// <summary>
        /// Splits s at each clsGlobal.cTrenn, keeping non-blank pieces including the tail after the
        /// last separator; any exception is swallowed, leaving the pieces added so far.
        /// </summary>
        private void Parse(string s)
        {
            try
            {
                int d = 0;
                int i;
                string p="";
                i = s.IndexOf(clsGlobal.cTrenn, d);
                while ( i > -1 )
                {
                    p = s.Substring(d, i - d);
                    if (p.Trim() != "") sText.Add(p);
                    d = i + 1;
                    i = s.IndexOf(clsGlobal.cTrenn, d);
                }
                p = s.Substring(d);
                if (p.Trim() != "") sText.Add(p);
            }
            catch { }
        }
        #endregion
    }
}
