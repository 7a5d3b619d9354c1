/*
 * Lists request kinds: five values from 0 to 4, plus Unbekannt at 10.
 */
namespace Mibelix.Banco.Chipcard
{
    public enum eChipTan { Test = 0, Auftrag = 1, Konto_Abruf = 2, Admin_Auftrag = 3, Dialog_Init = 4, Unbekannt = 10 }
}
