namespace Bonigateway._forms
{
    /// <summary>
    /// SCHUFA GWG-Auskunft: the company report for money-laundering (GwG) checks. Search and
    /// request work as in vollauskunft; only the product type sent with getSCHUFAB2BVK differs.
    /// </summary>
    public class gwgAuskunft : vollauskunft
    {
        public gwgAuskunft(Form1 form1) : base(form1)
        {
            productType = 3;
            Controls.Find("subtxt", true)[0].Text = "SCHUFA GWG-Auskunft";
            Name = "gwgAuskunft";
            Text = "gwgAuskunft";
        }
    }
}
