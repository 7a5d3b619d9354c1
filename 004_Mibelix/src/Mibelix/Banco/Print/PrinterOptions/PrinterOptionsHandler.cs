/*
 * Holds one PrinterOption per printer name in memory: the constructor loads them from an XML file,
 * getPrinterOption and savePrinterOption read and change only the dictionary, and nothing reaches
 * the file until saveAllPrinterOptions rewrites it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Mibelix.Banco.Print.PrinterOptions
{
    /// <summary>
    /// Keeps the options of every printer used in the print dialog, in PrinterOptions.xml in the
    /// user's application data folder.
    /// </summary>
    internal class PrinterOptionsHandler
    {
        /// <summary>
        /// Keyed by printer name, compared case-sensitively; a later entry with the same name
        /// replaces an earlier one.
        /// </summary>
        private readonly Dictionary<string, PrinterOption> m_Options = new Dictionary<string, PrinterOption>();

        internal static string Filename
        {
            get
            {
                // Built anew on each access, in a subfolder of the user's roaming application data
                // folder.
                return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mibelix"), "PrinterOptions.xml");
            }
        }

        /// <summary>
        /// Reads the stored options; an unreadable file throws.
        /// </summary>
        internal PrinterOptionsHandler()
        {
            if (!File.Exists(Filename))
                return;
            XmlDocument doc = new XmlDocument();
            // With no resolver, DTDs or other external resources named in the file are not
            // fetched.
            doc.XmlResolver = null;
            doc.Load(Filename);
            foreach (XmlElement el in doc.SelectNodes("//printer"))
            {
                PrinterOption opt = new PrinterOption();
                opt.Name = el.GetAttribute("name");
                // GetAttribute gives an empty string for a missing attribute, which these Parse
                // calls reject with a FormatException.
                opt.MarginLeft = Int32.Parse(el.GetAttribute("marginleft"));
                opt.MarginRight = Int32.Parse(el.GetAttribute("marginright"));
                opt.Duplex = Boolean.Parse(el.GetAttribute("duplex"));
                opt.DuplexOverLongSide = Boolean.Parse(el.GetAttribute("duplexoverlongside"));
                m_Options[opt.Name] = opt;
            }
        }

        /// <summary>
        /// Deletes the stored options.
        /// </summary>
        internal static void clear()
        {
            // Any failure to delete is ignored; options already loaded into a handler stay in its
            // dictionary.
            try
            {
                if (File.Exists(Filename))
                    File.Delete(Filename);
            }
            catch (Exception)
            {
            }
        }

        internal PrinterOption getPrinterOption(string name)
        {
            PrinterOption opt;
            return m_Options.TryGetValue(name, out opt) ? opt : null;
        }

        internal void savePrinterOption(PrinterOption opt)
        {
            m_Options[opt.Name] = opt;
        }

        internal void saveAllPrinterOptions()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("printers");
            doc.AppendChild(root);
            foreach (PrinterOption opt in m_Options.Values)
            {
                XmlElement el = doc.CreateElement("printer");
                el.SetAttribute("name", opt.Name);
                el.SetAttribute("marginleft", opt.MarginLeft.ToString());
                el.SetAttribute("marginright", opt.MarginRight.ToString());
                // Boolean.ToString writes True or False, which Boolean.Parse in the constructor
                // reads back.
                el.SetAttribute("duplex", opt.Duplex.ToString());
                el.SetAttribute("duplexoverlongside", opt.DuplexOverLongSide.ToString());
                root.AppendChild(el);
            }
            // Creates the folder on first save; an existing folder is left as it is, and Save then
            // overwrites the whole file.
            Directory.CreateDirectory(Path.GetDirectoryName(Filename));
            doc.Save(Filename);
        }
    }
}
