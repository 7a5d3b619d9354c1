/*
 * Loads stored bank parameter data for one bank code and HBCI version from a file and passes the
 * text to MibelixBPD.Parse. The directory lives in a static field shared by all loader instances.
 */
using System;
using System.IO;

namespace Mibelix.Banco.Hbci
{
    public abstract class MibelixBPDLoaderBase
    {
        public abstract void Load(string BLZ,int HbciVersion);
        public abstract void Save(string BLZ, int HbciVersion);
    }

    public class MibelixBPDLoaderFile : MibelixBPDLoaderBase
    {
        /// <summary>
        /// Static, so SetBpdPath on one instance changes the directory for all of them. Empty means
        /// the application path is used.
        /// </summary>
        public static string m_Bpd_Path = "";

        // set path
        public void SetBpdPath(string path)
        {
            m_Bpd_Path = path;
        }

        public string GetBpdPath()
        {
            return m_Bpd_Path;
        }

        public override void Load(string BLZ,int HbciVersion)
        {
            try
            {
                // set default path
                if (String.IsNullOrEmpty(m_Bpd_Path))
                {
                    // The default is written back into the static field, so later calls keep using
                    // it.
                    m_Bpd_Path = Globals.mAppPath;
                }

                // use given path
                string path = m_Bpd_Path;
                // For example, bank code 12345678 and version 300 give 12345678_300.bpd.
                string bpdPath = Path.Combine(path, BLZ + "_" + HbciVersion + ".bpd");

                if (File.Exists(bpdPath))
                {
                    Log.Write("BPD File exists. Lese BPD: " + bpdPath);
                    string bpdData = File.ReadAllText(bpdPath);
                    MibelixBPD.Parse(bpdData);
                }
                else { Log.Write("Die Bankparameterdaten wurden nicht gefunden."); }
            }
            catch (Exception e)
            {
                Log.Error("LoadBPD: " + e.StackTrace);
                Log.Error("LoadBPD: " + e.ToString());
            }
        }

        public override void Save(string BLZ, int HbciVersion)
        {
        }
    }
}
