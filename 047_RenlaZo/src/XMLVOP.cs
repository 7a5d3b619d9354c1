/*
 * Defines the order document that XmlSerializer turns into a <belmefenAuftrag> root element with
 * no namespace. Each public field becomes a child element in declaration order. Every value is a
 * string, so dates and amounts appear exactly as the caller formatted them. The nested classes
 * describe the entries of the document's lists, and AnonymousType keeps them from getting named
 * types of their own in a schema.
 */
using System.Xml.Serialization;

namespace XMLVOP
{
    // Classes of the order document (upload.createBELMEFENOrderXML) as xsd.exe /fields
    // /namespace:XMLVOP gives them for <belmefenAuftrag> with its lists of cases.

    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public partial class belmefenAuftrag
    {
        /// <summary>
        /// XmlSerializer leaves out a string field that is null instead of writing it as an empty
        /// element, while an empty string gives an empty element.
        /// </summary>
        public string belmefenVersion;
        public string productType;
        public string orderType;
        public string internalId;
        public string ordernumber;
        public string orderdate;
        public string invoicenumber;
        public string invoicedate;
        public string ordervalue;
        public string paymentType;

        /// <summary>
        /// An array with XmlArrayItem is written as a wrapper element named after the field, here
        /// &lt;debtorInformation&gt;, holding one &lt;debtor&gt; element per entry; a null array
        /// leaves out the wrapper.
        /// </summary>
        [XmlArrayItem("debtor", IsNullable = false)]
        public belmefenAuftragDebtorInformationDebtor[] debtorInformation;

        [XmlArrayItem("client", IsNullable = false)]
        public belmefenAuftragClientInformationClient[] clientInformation;

        [XmlArrayItem("detail", IsNullable = false)]
        public belmefenAuftragOrderDetailsDetail[] orderDetails;

        [XmlArrayItem("payment", IsNullable = false)]
        public belmefenAuftragPaymentInformationPayment[] paymentInformation;

        /// <summary>
        /// With XmlElement instead of XmlArrayItem, each correction is written as its own
        /// &lt;correction&gt; element directly under the root, with no wrapper.
        /// </summary>
        [XmlElement("correction")]
        public belmefenAuftragCorrection[] correction;

        [XmlArrayItem("additionalCost", IsNullable = false)]
        public belmefenAuftragAdditionalCostsAdditionalCost[] additionalCosts;

        [XmlArrayItem("additionalInformation", IsNullable = false)]
        public belmefenAuftragAdditionalInformationsAdditionalInformation[] additionalInformations;
    }

    [XmlType(AnonymousType = true)]
    public partial class belmefenAuftragDebtorInformationDebtor
    {
        public string customernumber;
        public string salutation;
        public string company;
        public string firstname;
        public string lastname;
        public string street;
        public string zipcode;
        public string city;
        public string country;
        public string telphone;
        public string fax;
        public string mobile;
        public string email;
        public string dateofbirth;
    }

    [XmlType(AnonymousType = true)]
    public partial class belmefenAuftragClientInformationClient
    {
    }

    [XmlType(AnonymousType = true)]
    public partial class belmefenAuftragOrderDetailsDetail
    {
    }

    [XmlType(AnonymousType = true)]
    public partial class belmefenAuftragPaymentInformationPayment
    {
        /// <summary>
        /// Payment, correction, cost and information entries carry all their values as text; the
        /// fields type, date and value map to elements of the same names inside each entry.
        /// </summary>
        public string id;
        public string type;
        public string date;
        public string value;
    }

    [XmlType(AnonymousType = true)]
    public partial class belmefenAuftragCorrection
    {
        public string number;
        public string date;
        public string value;
    }

    [XmlType(AnonymousType = true)]
    public partial class belmefenAuftragAdditionalCostsAdditionalCost
    {
        public string type;
        public string date;
        public string value;
    }

    [XmlType(AnonymousType = true)]
    public partial class belmefenAuftragAdditionalInformationsAdditionalInformation
    {
        public string type;
        public string date;
        public string value;
    }
}
