namespace Bonigateway._forms
{
    /// <summary>
    /// SCHUFA Kurzauskunft: the company short report. Search and request work as in vollauskunft;
    /// only the product type sent with getSCHUFAB2BVK differs.
    /// </summary>
    public class kurzauskunft : vollauskunft
    {
        public kurzauskunft(Form1 form1) : base(form1)
        {
            productType = 2;
            Controls.Find("subtxt", true)[0].Text = "SCHUFA Kurzauskunft";
            Name = "kurzauskunft";
            Text = "kurzauskunft";
        }
    }
}
