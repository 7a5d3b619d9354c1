/*
 * COM-dispatch contract for moving an image file into a document. Page-number and page-count
 * checks come with it, along with a write-only IsWord flag and a Textverarbeitung setting typed by
 * ImageTransferer's nested enum.
 */
namespace Mibelix.Banco.Print.ImageTransfer
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// IDispatch-only, so COM clients bind to these members by name at run time.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IImageTransferer
    {
        void doTransferImage(string filename);

        bool isHit(int pageNumber);
        bool IsWord { set; }
        bool showInAvailableDocument(int pageCount);
        bool showInNewDocument(int pageCount);

        Mibelix.Banco.Print.ImageTransfer.ImageTransferer.eTextverarbeitung Textverarbeitung { get; set; }
    }
}
