/*
 * Keeps static session state shared across the plug-in, such as login fields, a licence string and
 * a shop URL. It also offers an MD5 hex helper and opens the main ALFmain dialog modally with the
 * connection and licence data passed in.
 */
using System;
using System.Text;
using System.Data;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using iTextSharp.text;
using System.Net.NetworkInformation;
using System.Xml.Serialization;

namespace PriveRel
{
    public class mibelixCORE
    {

        static public bool BanCo_init = false;
        static public bool validLogin = false;


        //Session
        static public string testvar;
        static public string _mibelixUsr;
        static public string _mibelixPwd;
        static public string LicenceValidator = "";
        static public string cShopURL;



        /// <summary>
        /// Hashes the text's bytes in the system default code page and returns 32 uppercase hex
        /// digits without dashes; null or empty text gives an empty string.
        /// </summary>
        static public string GetMD5Hash(string TextToHash)
        {
            //Überprüfen ob Daten übergeben wurden
            if ((TextToHash == null) || (TextToHash.Length == 0))
            {
                return string.Empty;
            }

            //MD5 Hash aus dem String berechnen. Dazu muss der string in ein Byte[]
            //zerlegt werden. Danach muss das Resultat wieder in ein string zurückverwandelt
            //werden.

            MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
            byte[] bs = System.Text.Encoding.Default.GetBytes(TextToHash);
            return System.BitConverter.ToString(x.ComputeHash(bs)).Replace("-", "");
        }



        public void loadLicenceData()
        { 
            // For the key LicenceKey, getPluginValue returns PluginRunner.premiumKey without a
            // database query, so cShopURL receives the premium key.
            cShopURL = pluginInfo.PluginRunner.tool.getPluginValue("LicenceKey",  "");
        }


        public static bool istTestKunde()
        {
            bool cmp = false;

            return true ;
        }

        public void checkLicence(string key)
        {
        }

        public void initPlugin(string dbConn, string kUser, string kMandant, string dbn, string vLizenz, bool workerMode = false)
        {
            PriveRel.ALFmain fclass = new PriveRel.ALFmain(dbConn, kUser, kMandant, dbn, vLizenz,workerMode);
            // ShowDialog blocks until the form is closed.
            fclass.ShowDialog();




        }

    }
}
