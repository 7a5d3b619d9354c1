/*
 * Lists the requests that core.sendcommand switches on.
 */
namespace TorveZoWorker.retoure
{
    public enum action { login, getAuftragPos, getAlleBestellungen }

}
