namespace Bonigateway
{
    /// <summary>
    /// The last report received: the PDF, the file name it is offered under and the gateway's
    /// request id.
    /// </summary>
    public class SaveFilePreview
    {
        public string FileName { get; set; }

        public byte[] PdfFile { get; set; }

        public int RequestId { get; set; }
    }
}
