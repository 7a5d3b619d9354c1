/*
 * Plain mutable holder with no logic of its own, grouping a SimpleBrowser HTML result, a string
 * map, a start URL, lookup and date strings, child objects and a flag.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Mibelix.Banco.Scraping.Classes
{
    public class Rechnung
    {
        public SimpleBrowser.HtmlResult htmlResult { get; set; }
        public Dictionary<string, string> Element { get; set; }
        public string StartUrl { get; set; }
        public String FindBy = "";
        public string datum = "";
        public List<object> subelements = new List<object>();
        public Boolean Add = false;
    }
}
