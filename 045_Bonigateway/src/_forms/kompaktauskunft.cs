namespace Bonigateway._forms
{
    /// <summary>
    /// SCHUFA Kompaktauskunft: the company compact report. Search and request work as in
    /// vollauskunft; only the product type sent with getSCHUFAB2BVK differs.
    /// </summary>
    public class kompaktauskunft : vollauskunft
    {
        public kompaktauskunft(Form1 form1) : base(form1)
        {
            productType = 1;
            Controls.Find("subtxt", true)[0].Text = "SCHUFA Kompaktauskunft";
            Name = "kompaktauskunft";
            Text = "kompaktauskunft";
        }
    }
}
