/*
 * Output kind requested from IPrintDirector.doBlindOutput.
 */
namespace Mibelix.Banco.Print
{
    public enum eBlindOutput
    {
        eBeratungsprotokoll,
        eEsis,
        eEsisTPlan
    }
}
