/*
 * Reads and writes the auto-login and interval-email settings through Core.getStaticRegKey and
 * setStaticRegKey, and keeps the last values read in public fields. Flags are stored as
 * bool.ToString text and count as true only when they read exactly "True".
 */
namespace RenlaZo
{
    public class worker
    {
        public string mandDB;
        public string mandName;
        public string pwd;
        public string userName;
        public string intervall;
        public string startNowOrIntervall;
        public bool useAutoLogin;
        public bool useIntervallEmail;
        public string intervallEmail;

        /// <summary>
        /// Any stored value other than exactly "True" yields false, a missing key included.
        /// </summary>
        public bool getAutoLoginValues()
        {
            mandDB = Core.getStaticRegKey("wMandant");
            mandName = Core.getStaticRegKey("wNameMandant");
            userName = Core.getStaticRegKey("wUser");
            pwd = Core.getStaticRegKey("wPwd");
            intervall = Core.getStaticRegKey("wIntervall");
            startNowOrIntervall = Core.getStaticRegKey("wStartTime");

            if (Core.getStaticRegKey("wUse") == "True")
                useAutoLogin = true;
            else
                useAutoLogin = false;
            return useAutoLogin;
        }

        public void getIntervallEmail()
        {
            intervallEmail = Core.getStaticRegKey("wMail");
            if (Core.getStaticRegKey("wUseMail") == "True")
                useIntervallEmail = true;
            else
                useIntervallEmail = false;
        }

        /// <summary>
        /// Only writes the values; call getIntervallEmail afterwards to refresh the fields.
        /// </summary>
        public void setIntervallEmail(string mail, bool use)
        {
            Core.setStaticRegKey(mail, "wMail");
            Core.setStaticRegKey(use.ToString(), "wUseMail");
        }

        /// <summary>
        /// The tenant name is taken from userClass.mandName, not from a parameter, so it must
        /// already be set by a login. Each call to setStaticRegKey passes the value first and the
        /// key name second. The final re-read refreshes the fields.
        /// </summary>
        public void setAutoLoginValues(string mand, string user, string pass, string intervall, string start, bool use)
        {
            Core.setStaticRegKey(mand, "wMandant");
            Core.setStaticRegKey(userClass.mandName, "wNameMandant");
            Core.setStaticRegKey(user, "wUser");
            Core.setStaticRegKey(pass, "wPwd");
            Core.setStaticRegKey(intervall, "wIntervall");
            Core.setStaticRegKey(start, "wStartTime");
            Core.setStaticRegKey(use.ToString(), "wUse");
            getAutoLoginValues();
        }
    }
}
