namespace Mibelix.Banco.Cloud.MibelixCloud {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.ComponentModel;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BanCoCloudSoap", Namespace="http://www.service-host.example/webservices/")]
    public partial class BanCoCloud : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public BanCoCloud() {
            this.Url = global::BanCoPicITApp.Properties.Settings.Default.BanCoPicITApp_MibelixCloud_BanCoCloud;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.service-host.example/webservices/CheckEmail", RequestNamespace="http://www.service-host.example/webservices/", ResponseNamespace="http://www.service-host.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CheckEmail(string email) {
            object[] results = this.Invoke("CheckEmail", new object[] {
                        email});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCheckEmail(string email, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckEmail", new object[] {
                        email}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndCheckEmail(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.service-host.example/webservices/RegisterToCloud", RequestNamespace="http://www.service-host.example/webservices/", ResponseNamespace="http://www.service-host.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RegisterToCloud(string eMail) {
            object[] results = this.Invoke("RegisterToCloud", new object[] {
                        eMail});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRegisterToCloud(string eMail, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RegisterToCloud", new object[] {
                        eMail}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndRegisterToCloud(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.service-host.example/webservices/SendExport", RequestNamespace="http://www.service-host.example/webservices/", ResponseNamespace="http://www.service-host.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendExport(byte[] exportVal, string eMail, string konto) {
            this.Invoke("SendExport", new object[] {
                        exportVal,
                        eMail,
                        konto});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSendExport(byte[] exportVal, string eMail, string konto, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendExport", new object[] {
                        exportVal,
                        eMail,
                        konto}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSendExport(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
    }
}
