/*
 * Carries the action that core.sendcommand switches on, plus default login fields.
 */
namespace TorveZoWorker.retoure
{
    public class rtmData
    {
        public action action;

        public string
          user = "demo",
          URL = "www.collection.example",
          TOKEN = "blablamd5",
          TOOL = "WORKER";

    }
}
