/*
 * Anything that can print itself onto a GDI+ Graphics.
 */
namespace Mibelix.Banco.Print
{
    using System.Drawing;

    internal interface IPrintable
    {
        void Print(Graphics g);
    }
}
