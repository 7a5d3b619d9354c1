/*
 * Builds an EAPXML command string for an rtmData request. The fixed AUTH block from createLogin
 * comes first, then an AKTION element chosen by the action, then the closing tag.
 */
namespace TorveZoWorker.retoure
{
    public class core
    {

        public static bool isConnected;
        public string sendcommand(rtmData start)
        {
            string command = "<EAPXML>";
            command += createLogin();

            switch (start.action)
            {
                case action.login:
                    command += "<AKTION>LOGIN</AKTION>";
                    break;
                // getAuftragPos and getAlleBestellungen add no AKTION element, so their command
                // holds only the AUTH block.
                case action.getAuftragPos:
                    break;
                case action.getAlleBestellungen:
                    break;
            }

            command += "</EAPXML>";

            return command;
        }

        public string createLogin()
        {
            return "<AUTH><LOGIN>demo</LOGIN><URL>www.portal.example</URL><TOKEN>blablamd5</TOKEN><TOOL>WORKER</TOOL></AUTH>";
        }
    }
}
