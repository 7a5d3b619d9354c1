#pragma warning disable 1591

namespace BoniGateway.ws {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="VOPserviceBinding", Namespace="urn:VOPservice")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(product))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(kennziffer))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(treffer))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(csafeFirma))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(projectZeile))]
    public class VOPservice : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback handshakeOperationCompleted;
        
        private System.Threading.SendOrPostCallback getGatewayLoginOperationCompleted;
        
        private System.Threading.SendOrPostCallback getProjectOperationCompleted;
        
        private System.Threading.SendOrPostCallback getcsafeFirmaOperationCompleted;
        
        private System.Threading.SendOrPostCallback businessScoreOperationCompleted;
        
        private System.Threading.SendOrPostCallback checkCSAFEboniOperationCompleted;
        
        private System.Threading.SendOrPostCallback orderRechercheOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSCHUFAnachbOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSCHUFAB2COperationCompleted;
        
        private System.Threading.SendOrPostCallback writebackpaymentOperationCompleted;
        
        private System.Threading.SendOrPostCallback resetKreditlimitOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDeviceSecureOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSCHUFAB2BVKOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSCHUFAB2BTrefferlisteOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSCHUFAIdentOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSCHUFAB2BOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSCHUFAB2BResellingOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDPAGJWTOperationCompleted;
        
        private System.Threading.SendOrPostCallback getConsumerInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback getBoniversumRequestOperationCompleted;
        
        private System.Threading.SendOrPostCallback getBoniversumRequestResellingOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSCHUFAKennziffernOperationCompleted;
        
        private System.Threading.SendOrPostCallback getPostDirektOperationCompleted;
        
        private System.Threading.SendOrPostCallback getPostDirektDeliveryCheckOperationCompleted;
        
        private System.Threading.SendOrPostCallback getProductInformationOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public VOPservice() {
            this.Url = global::BoniGateway.Properties.Settings.Default.BoniGateway_ws_VOPservice;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event handshakeCompletedEventHandler handshakeCompleted;
        
        public event getGatewayLoginCompletedEventHandler getGatewayLoginCompleted;
        
        public event getProjectCompletedEventHandler getProjectCompleted;
        
        public event getcsafeFirmaCompletedEventHandler getcsafeFirmaCompleted;
        
        public event businessScoreCompletedEventHandler businessScoreCompleted;
        
        public event checkCSAFEboniCompletedEventHandler checkCSAFEboniCompleted;
        
        public event orderRechercheCompletedEventHandler orderRechercheCompleted;
        
        public event getSCHUFAnachbCompletedEventHandler getSCHUFAnachbCompleted;
        
        public event getSCHUFAB2CCompletedEventHandler getSCHUFAB2CCompleted;
        
        public event writebackpaymentCompletedEventHandler writebackpaymentCompleted;
        
        public event resetKreditlimitCompletedEventHandler resetKreditlimitCompleted;
        
        public event getDeviceSecureCompletedEventHandler getDeviceSecureCompleted;
        
        public event getSCHUFAB2BVKCompletedEventHandler getSCHUFAB2BVKCompleted;
        
        public event getSCHUFAB2BTrefferlisteCompletedEventHandler getSCHUFAB2BTrefferlisteCompleted;
        
        public event getSCHUFAIdentCompletedEventHandler getSCHUFAIdentCompleted;
        
        public event getSCHUFAB2BCompletedEventHandler getSCHUFAB2BCompleted;
        
        public event getSCHUFAB2BResellingCompletedEventHandler getSCHUFAB2BResellingCompleted;
        
        public event getDPAGJWTCompletedEventHandler getDPAGJWTCompleted;
        
        public event getConsumerInfoCompletedEventHandler getConsumerInfoCompleted;
        
        public event getBoniversumRequestCompletedEventHandler getBoniversumRequestCompleted;
        
        public event getBoniversumRequestResellingCompletedEventHandler getBoniversumRequestResellingCompleted;
        
        public event getSCHUFAKennziffernCompletedEventHandler getSCHUFAKennziffernCompleted;
        
        public event getPostDirektCompletedEventHandler getPostDirektCompleted;
        
        public event getPostDirektDeliveryCheckCompletedEventHandler getPostDirektDeliveryCheckCompleted;
        
        public event getProductInformationCompletedEventHandler getProductInformationCompleted;
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#handshake", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public handshakearray handshake() {
            object[] results = this.Invoke("handshake", new object[0]);
            return ((handshakearray)(results[0]));
        }
        
        public void handshakeAsync() {
            this.handshakeAsync(null);
        }
        
        public void handshakeAsync(object userState) {
            if ((this.handshakeOperationCompleted == null)) {
                this.handshakeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnhandshakeOperationCompleted);
            }
            this.InvokeAsync("handshake", new object[0], this.handshakeOperationCompleted, userState);
        }
        
        private void OnhandshakeOperationCompleted(object arg) {
            if ((this.handshakeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.handshakeCompleted(this, new handshakeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getGatewayLogin", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public loginArray getGatewayLogin(string benutzer, string password) {
            object[] results = this.Invoke("getGatewayLogin", new object[] {
                        benutzer,
                        password});
            return ((loginArray)(results[0]));
        }
        
        public void getGatewayLoginAsync(string benutzer, string password) {
            this.getGatewayLoginAsync(benutzer, password, null);
        }
        
        public void getGatewayLoginAsync(string benutzer, string password, object userState) {
            if ((this.getGatewayLoginOperationCompleted == null)) {
                this.getGatewayLoginOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetGatewayLoginOperationCompleted);
            }
            this.InvokeAsync("getGatewayLogin", new object[] {
                        benutzer,
                        password}, this.getGatewayLoginOperationCompleted, userState);
        }
        
        private void OngetGatewayLoginOperationCompleted(object arg) {
            if ((this.getGatewayLoginCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getGatewayLoginCompleted(this, new getGatewayLoginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getProject", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public projectZeile[] getProject(string user, string pass, string arten) {
            object[] results = this.Invoke("getProject", new object[] {
                        user,
                        pass,
                        arten});
            return ((projectZeile[])(results[0]));
        }
        
        public void getProjectAsync(string user, string pass, string arten) {
            this.getProjectAsync(user, pass, arten, null);
        }
        
        public void getProjectAsync(string user, string pass, string arten, object userState) {
            if ((this.getProjectOperationCompleted == null)) {
                this.getProjectOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetProjectOperationCompleted);
            }
            this.InvokeAsync("getProject", new object[] {
                        user,
                        pass,
                        arten}, this.getProjectOperationCompleted, userState);
        }
        
        private void OngetProjectOperationCompleted(object arg) {
            if ((this.getProjectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getProjectCompleted(this, new getProjectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getcsafeFirma", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public csafeFirma[] getcsafeFirma(string user, string pass, string name, string hr, string str, string plz, string ort) {
            object[] results = this.Invoke("getcsafeFirma", new object[] {
                        user,
                        pass,
                        name,
                        hr,
                        str,
                        plz,
                        ort});
            return ((csafeFirma[])(results[0]));
        }
        
        public void getcsafeFirmaAsync(string user, string pass, string name, string hr, string str, string plz, string ort) {
            this.getcsafeFirmaAsync(user, pass, name, hr, str, plz, ort, null);
        }
        
        public void getcsafeFirmaAsync(string user, string pass, string name, string hr, string str, string plz, string ort, object userState) {
            if ((this.getcsafeFirmaOperationCompleted == null)) {
                this.getcsafeFirmaOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetcsafeFirmaOperationCompleted);
            }
            this.InvokeAsync("getcsafeFirma", new object[] {
                        user,
                        pass,
                        name,
                        hr,
                        str,
                        plz,
                        ort}, this.getcsafeFirmaOperationCompleted, userState);
        }
        
        private void OngetcsafeFirmaOperationCompleted(object arg) {
            if ((this.getcsafeFirmaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getcsafeFirmaCompleted(this, new getcsafeFirmaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#businessScore", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public csafeScore businessScore(string benutzer, string password, string anfrageid, string maxscore, string abrufen) {
            object[] results = this.Invoke("businessScore", new object[] {
                        benutzer,
                        password,
                        anfrageid,
                        maxscore,
                        abrufen});
            return ((csafeScore)(results[0]));
        }
        
        public void businessScoreAsync(string benutzer, string password, string anfrageid, string maxscore, string abrufen) {
            this.businessScoreAsync(benutzer, password, anfrageid, maxscore, abrufen, null);
        }
        
        public void businessScoreAsync(string benutzer, string password, string anfrageid, string maxscore, string abrufen, object userState) {
            if ((this.businessScoreOperationCompleted == null)) {
                this.businessScoreOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbusinessScoreOperationCompleted);
            }
            this.InvokeAsync("businessScore", new object[] {
                        benutzer,
                        password,
                        anfrageid,
                        maxscore,
                        abrufen}, this.businessScoreOperationCompleted, userState);
        }
        
        private void OnbusinessScoreOperationCompleted(object arg) {
            if ((this.businessScoreCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.businessScoreCompleted(this, new businessScoreCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#checkCSAFEboni", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public csafeAuskunft checkCSAFEboni(string benutzer, string password, string anfrageid, string art) {
            object[] results = this.Invoke("checkCSAFEboni", new object[] {
                        benutzer,
                        password,
                        anfrageid,
                        art});
            return ((csafeAuskunft)(results[0]));
        }
        
        public void checkCSAFEboniAsync(string benutzer, string password, string anfrageid, string art) {
            this.checkCSAFEboniAsync(benutzer, password, anfrageid, art, null);
        }
        
        public void checkCSAFEboniAsync(string benutzer, string password, string anfrageid, string art, object userState) {
            if ((this.checkCSAFEboniOperationCompleted == null)) {
                this.checkCSAFEboniOperationCompleted = new System.Threading.SendOrPostCallback(this.OncheckCSAFEboniOperationCompleted);
            }
            this.InvokeAsync("checkCSAFEboni", new object[] {
                        benutzer,
                        password,
                        anfrageid,
                        art}, this.checkCSAFEboniOperationCompleted, userState);
        }
        
        private void OncheckCSAFEboniOperationCompleted(object arg) {
            if ((this.checkCSAFEboniCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.checkCSAFEboniCompleted(this, new checkCSAFEboniCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#orderRecherche", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public csafeRecherche orderRecherche(string benutzer, string password, string anfrageid, string firma, string vorname, string nachname, string strasse, string plz, string ort, string tel, string schnittstelle) {
            object[] results = this.Invoke("orderRecherche", new object[] {
                        benutzer,
                        password,
                        anfrageid,
                        firma,
                        vorname,
                        nachname,
                        strasse,
                        plz,
                        ort,
                        tel,
                        schnittstelle});
            return ((csafeRecherche)(results[0]));
        }
        
        public void orderRechercheAsync(string benutzer, string password, string anfrageid, string firma, string vorname, string nachname, string strasse, string plz, string ort, string tel, string schnittstelle) {
            this.orderRechercheAsync(benutzer, password, anfrageid, firma, vorname, nachname, strasse, plz, ort, tel, schnittstelle, null);
        }
        
        public void orderRechercheAsync(string benutzer, string password, string anfrageid, string firma, string vorname, string nachname, string strasse, string plz, string ort, string tel, string schnittstelle, object userState) {
            if ((this.orderRechercheOperationCompleted == null)) {
                this.orderRechercheOperationCompleted = new System.Threading.SendOrPostCallback(this.OnorderRechercheOperationCompleted);
            }
            this.InvokeAsync("orderRecherche", new object[] {
                        benutzer,
                        password,
                        anfrageid,
                        firma,
                        vorname,
                        nachname,
                        strasse,
                        plz,
                        ort,
                        tel,
                        schnittstelle}, this.orderRechercheOperationCompleted, userState);
        }
        
        private void OnorderRechercheOperationCompleted(object arg) {
            if ((this.orderRechercheCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.orderRechercheCompleted(this, new orderRechercheCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getSCHUFAnachb", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public schufaArray getSCHUFAnachb(string benutzer, string password, string requestID) {
            object[] results = this.Invoke("getSCHUFAnachb", new object[] {
                        benutzer,
                        password,
                        requestID});
            return ((schufaArray)(results[0]));
        }
        
        public void getSCHUFAnachbAsync(string benutzer, string password, string requestID) {
            this.getSCHUFAnachbAsync(benutzer, password, requestID, null);
        }
        
        public void getSCHUFAnachbAsync(string benutzer, string password, string requestID, object userState) {
            if ((this.getSCHUFAnachbOperationCompleted == null)) {
                this.getSCHUFAnachbOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSCHUFAnachbOperationCompleted);
            }
            this.InvokeAsync("getSCHUFAnachb", new object[] {
                        benutzer,
                        password,
                        requestID}, this.getSCHUFAnachbOperationCompleted, userState);
        }
        
        private void OngetSCHUFAnachbOperationCompleted(object arg) {
            if ((this.getSCHUFAnachbCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSCHUFAnachbCompleted(this, new getSCHUFAnachbCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getSCHUFAB2C", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public schufaArray getSCHUFAB2C(string benutzer, string password, string userproject, string cmd, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort, string ordermail, string ordertel, string orderip, string betrag, string vflag, string vplz, string vstrasse, string vort, string vland, string land, string selpayment, string produktmerkmale, string manuellAGB) {
            object[] results = this.Invoke("getSCHUFAB2C", new object[] {
                        benutzer,
                        password,
                        userproject,
                        cmd,
                        vname,
                        nname,
                        geschlecht,
                        gebdatum,
                        strasse,
                        plz,
                        ort,
                        ordermail,
                        ordertel,
                        orderip,
                        betrag,
                        vflag,
                        vplz,
                        vstrasse,
                        vort,
                        vland,
                        land,
                        selpayment,
                        produktmerkmale,
                        manuellAGB});
            return ((schufaArray)(results[0]));
        }
        
        public void getSCHUFAB2CAsync(string benutzer, string password, string userproject, string cmd, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort, string ordermail, string ordertel, string orderip, string betrag, string vflag, string vplz, string vstrasse, string vort, string vland, string land, string selpayment, string produktmerkmale, string manuellAGB) {
            this.getSCHUFAB2CAsync(benutzer, password, userproject, cmd, vname, nname, geschlecht, gebdatum, strasse, plz, ort, ordermail, ordertel, orderip, betrag, vflag, vplz, vstrasse, vort, vland, land, selpayment, produktmerkmale, manuellAGB, null);
        }
        
        public void getSCHUFAB2CAsync(string benutzer, string password, string userproject, string cmd, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort, string ordermail, string ordertel, string orderip, string betrag, string vflag, string vplz, string vstrasse, string vort, string vland, string land, string selpayment, string produktmerkmale, string manuellAGB, object userState) {
            if ((this.getSCHUFAB2COperationCompleted == null)) {
                this.getSCHUFAB2COperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSCHUFAB2COperationCompleted);
            }
            this.InvokeAsync("getSCHUFAB2C", new object[] {
                        benutzer,
                        password,
                        userproject,
                        cmd,
                        vname,
                        nname,
                        geschlecht,
                        gebdatum,
                        strasse,
                        plz,
                        ort,
                        ordermail,
                        ordertel,
                        orderip,
                        betrag,
                        vflag,
                        vplz,
                        vstrasse,
                        vort,
                        vland,
                        land,
                        selpayment,
                        produktmerkmale,
                        manuellAGB}, this.getSCHUFAB2COperationCompleted, userState);
        }
        
        private void OngetSCHUFAB2COperationCompleted(object arg) {
            if ((this.getSCHUFAB2CCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSCHUFAB2CCompleted(this, new getSCHUFAB2CCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#writebackpayment", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("output")]
        public string writebackpayment(string user, string passwd, string id, string payment, string bestellNr, string securedPayment) {
            object[] results = this.Invoke("writebackpayment", new object[] {
                        user,
                        passwd,
                        id,
                        payment,
                        bestellNr,
                        securedPayment});
            return ((string)(results[0]));
        }
        
        public void writebackpaymentAsync(string user, string passwd, string id, string payment, string bestellNr, string securedPayment) {
            this.writebackpaymentAsync(user, passwd, id, payment, bestellNr, securedPayment, null);
        }
        
        public void writebackpaymentAsync(string user, string passwd, string id, string payment, string bestellNr, string securedPayment, object userState) {
            if ((this.writebackpaymentOperationCompleted == null)) {
                this.writebackpaymentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnwritebackpaymentOperationCompleted);
            }
            this.InvokeAsync("writebackpayment", new object[] {
                        user,
                        passwd,
                        id,
                        payment,
                        bestellNr,
                        securedPayment}, this.writebackpaymentOperationCompleted, userState);
        }
        
        private void OnwritebackpaymentOperationCompleted(object arg) {
            if ((this.writebackpaymentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.writebackpaymentCompleted(this, new writebackpaymentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#resetKreditlimit", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public bool resetKreditlimit(string benutzer, string password, string bestellNr, string betrag) {
            object[] results = this.Invoke("resetKreditlimit", new object[] {
                        benutzer,
                        password,
                        bestellNr,
                        betrag});
            return ((bool)(results[0]));
        }
        
        public void resetKreditlimitAsync(string benutzer, string password, string bestellNr, string betrag) {
            this.resetKreditlimitAsync(benutzer, password, bestellNr, betrag, null);
        }
        
        public void resetKreditlimitAsync(string benutzer, string password, string bestellNr, string betrag, object userState) {
            if ((this.resetKreditlimitOperationCompleted == null)) {
                this.resetKreditlimitOperationCompleted = new System.Threading.SendOrPostCallback(this.OnresetKreditlimitOperationCompleted);
            }
            this.InvokeAsync("resetKreditlimit", new object[] {
                        benutzer,
                        password,
                        bestellNr,
                        betrag}, this.resetKreditlimitOperationCompleted, userState);
        }
        
        private void OnresetKreditlimitOperationCompleted(object arg) {
            if ((this.resetKreditlimitCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.resetKreditlimitCompleted(this, new resetKreditlimitCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getDeviceSecure", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public schufaArray getDeviceSecure(string benutzer, string password, string userproject, string token, string input, string warenkorb) {
            object[] results = this.Invoke("getDeviceSecure", new object[] {
                        benutzer,
                        password,
                        userproject,
                        token,
                        input,
                        warenkorb});
            return ((schufaArray)(results[0]));
        }
        
        public void getDeviceSecureAsync(string benutzer, string password, string userproject, string token, string input, string warenkorb) {
            this.getDeviceSecureAsync(benutzer, password, userproject, token, input, warenkorb, null);
        }
        
        public void getDeviceSecureAsync(string benutzer, string password, string userproject, string token, string input, string warenkorb, object userState) {
            if ((this.getDeviceSecureOperationCompleted == null)) {
                this.getDeviceSecureOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDeviceSecureOperationCompleted);
            }
            this.InvokeAsync("getDeviceSecure", new object[] {
                        benutzer,
                        password,
                        userproject,
                        token,
                        input,
                        warenkorb}, this.getDeviceSecureOperationCompleted, userState);
        }
        
        private void OngetDeviceSecureOperationCompleted(object arg) {
            if ((this.getDeviceSecureCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDeviceSecureCompleted(this, new getDeviceSecureCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getSCHUFAB2BVK", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public schufaArray getSCHUFAB2BVK(string benutzer, string password, string kennziffer, string producttype, string unternehmenid, string name, string strasse, string plz, string ort, string anfragegrund) {
            object[] results = this.Invoke("getSCHUFAB2BVK", new object[] {
                        benutzer,
                        password,
                        kennziffer,
                        producttype,
                        unternehmenid,
                        name,
                        strasse,
                        plz,
                        ort,
                        anfragegrund});
            return ((schufaArray)(results[0]));
        }
        
        public void getSCHUFAB2BVKAsync(string benutzer, string password, string kennziffer, string producttype, string unternehmenid, string name, string strasse, string plz, string ort, string anfragegrund) {
            this.getSCHUFAB2BVKAsync(benutzer, password, kennziffer, producttype, unternehmenid, name, strasse, plz, ort, anfragegrund, null);
        }
        
        public void getSCHUFAB2BVKAsync(string benutzer, string password, string kennziffer, string producttype, string unternehmenid, string name, string strasse, string plz, string ort, string anfragegrund, object userState) {
            if ((this.getSCHUFAB2BVKOperationCompleted == null)) {
                this.getSCHUFAB2BVKOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSCHUFAB2BVKOperationCompleted);
            }
            this.InvokeAsync("getSCHUFAB2BVK", new object[] {
                        benutzer,
                        password,
                        kennziffer,
                        producttype,
                        unternehmenid,
                        name,
                        strasse,
                        plz,
                        ort,
                        anfragegrund}, this.getSCHUFAB2BVKOperationCompleted, userState);
        }
        
        private void OngetSCHUFAB2BVKOperationCompleted(object arg) {
            if ((this.getSCHUFAB2BVKCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSCHUFAB2BVKCompleted(this, new getSCHUFAB2BVKCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getSCHUFAB2BTrefferliste", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public treffer[] getSCHUFAB2BTrefferliste(string benutzer, string password, string kennziffer, string Name, string rechtsform, string strasse, string plz, string ort) {
            object[] results = this.Invoke("getSCHUFAB2BTrefferliste", new object[] {
                        benutzer,
                        password,
                        kennziffer,
                        Name,
                        rechtsform,
                        strasse,
                        plz,
                        ort});
            return ((treffer[])(results[0]));
        }
        
        public void getSCHUFAB2BTrefferlisteAsync(string benutzer, string password, string kennziffer, string Name, string rechtsform, string strasse, string plz, string ort) {
            this.getSCHUFAB2BTrefferlisteAsync(benutzer, password, kennziffer, Name, rechtsform, strasse, plz, ort, null);
        }
        
        public void getSCHUFAB2BTrefferlisteAsync(string benutzer, string password, string kennziffer, string Name, string rechtsform, string strasse, string plz, string ort, object userState) {
            if ((this.getSCHUFAB2BTrefferlisteOperationCompleted == null)) {
                this.getSCHUFAB2BTrefferlisteOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSCHUFAB2BTrefferlisteOperationCompleted);
            }
            this.InvokeAsync("getSCHUFAB2BTrefferliste", new object[] {
                        benutzer,
                        password,
                        kennziffer,
                        Name,
                        rechtsform,
                        strasse,
                        plz,
                        ort}, this.getSCHUFAB2BTrefferlisteOperationCompleted, userState);
        }
        
        private void OngetSCHUFAB2BTrefferlisteOperationCompleted(object arg) {
            if ((this.getSCHUFAB2BTrefferlisteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSCHUFAB2BTrefferlisteCompleted(this, new getSCHUFAB2BTrefferlisteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getSCHUFAIdent", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public qbitResponse getSCHUFAIdent(string benutzer, string password, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort, string land, string art, string minAlter, string titel) {
            object[] results = this.Invoke("getSCHUFAIdent", new object[] {
                        benutzer,
                        password,
                        vname,
                        nname,
                        geschlecht,
                        gebdatum,
                        strasse,
                        plz,
                        ort,
                        land,
                        art,
                        minAlter,
                        titel});
            return ((qbitResponse)(results[0]));
        }
        
        public void getSCHUFAIdentAsync(string benutzer, string password, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort, string land, string art, string minAlter, string titel) {
            this.getSCHUFAIdentAsync(benutzer, password, vname, nname, geschlecht, gebdatum, strasse, plz, ort, land, art, minAlter, titel, null);
        }
        
        public void getSCHUFAIdentAsync(string benutzer, string password, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort, string land, string art, string minAlter, string titel, object userState) {
            if ((this.getSCHUFAIdentOperationCompleted == null)) {
                this.getSCHUFAIdentOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSCHUFAIdentOperationCompleted);
            }
            this.InvokeAsync("getSCHUFAIdent", new object[] {
                        benutzer,
                        password,
                        vname,
                        nname,
                        geschlecht,
                        gebdatum,
                        strasse,
                        plz,
                        ort,
                        land,
                        art,
                        minAlter,
                        titel}, this.getSCHUFAIdentOperationCompleted, userState);
        }
        
        private void OngetSCHUFAIdentOperationCompleted(object arg) {
            if ((this.getSCHUFAIdentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSCHUFAIdentCompleted(this, new getSCHUFAIdentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getSCHUFAB2B", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public schufaArray getSCHUFAB2B(string benutzer, string password, string userproject, string cmd, string Name, string rechtsform, string strasse, string plz, string ort, string land, string selpayment, string handelsregister, string betrag, string vorname, string nachname, string geb) {
            object[] results = this.Invoke("getSCHUFAB2B", new object[] {
                        benutzer,
                        password,
                        userproject,
                        cmd,
                        Name,
                        rechtsform,
                        strasse,
                        plz,
                        ort,
                        land,
                        selpayment,
                        handelsregister,
                        betrag,
                        vorname,
                        nachname,
                        geb});
            return ((schufaArray)(results[0]));
        }
        
        public void getSCHUFAB2BAsync(string benutzer, string password, string userproject, string cmd, string Name, string rechtsform, string strasse, string plz, string ort, string land, string selpayment, string handelsregister, string betrag, string vorname, string nachname, string geb) {
            this.getSCHUFAB2BAsync(benutzer, password, userproject, cmd, Name, rechtsform, strasse, plz, ort, land, selpayment, handelsregister, betrag, vorname, nachname, geb, null);
        }
        
        public void getSCHUFAB2BAsync(string benutzer, string password, string userproject, string cmd, string Name, string rechtsform, string strasse, string plz, string ort, string land, string selpayment, string handelsregister, string betrag, string vorname, string nachname, string geb, object userState) {
            if ((this.getSCHUFAB2BOperationCompleted == null)) {
                this.getSCHUFAB2BOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSCHUFAB2BOperationCompleted);
            }
            this.InvokeAsync("getSCHUFAB2B", new object[] {
                        benutzer,
                        password,
                        userproject,
                        cmd,
                        Name,
                        rechtsform,
                        strasse,
                        plz,
                        ort,
                        land,
                        selpayment,
                        handelsregister,
                        betrag,
                        vorname,
                        nachname,
                        geb}, this.getSCHUFAB2BOperationCompleted, userState);
        }
        
        private void OngetSCHUFAB2BOperationCompleted(object arg) {
            if ((this.getSCHUFAB2BCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSCHUFAB2BCompleted(this, new getSCHUFAB2BCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getSCHUFAB2BReselling", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public schufaArray getSCHUFAB2BReselling(string benutzer, string password, string userproject, string cmd, string Name, string rechtsform, string strasse, string plz, string ort, string land, string selpayment, string handelsregister, string betrag, int maxScore) {
            object[] results = this.Invoke("getSCHUFAB2BReselling", new object[] {
                        benutzer,
                        password,
                        userproject,
                        cmd,
                        Name,
                        rechtsform,
                        strasse,
                        plz,
                        ort,
                        land,
                        selpayment,
                        handelsregister,
                        betrag,
                        maxScore});
            return ((schufaArray)(results[0]));
        }
        
        public void getSCHUFAB2BResellingAsync(string benutzer, string password, string userproject, string cmd, string Name, string rechtsform, string strasse, string plz, string ort, string land, string selpayment, string handelsregister, string betrag, int maxScore) {
            this.getSCHUFAB2BResellingAsync(benutzer, password, userproject, cmd, Name, rechtsform, strasse, plz, ort, land, selpayment, handelsregister, betrag, maxScore, null);
        }
        
        public void getSCHUFAB2BResellingAsync(string benutzer, string password, string userproject, string cmd, string Name, string rechtsform, string strasse, string plz, string ort, string land, string selpayment, string handelsregister, string betrag, int maxScore, object userState) {
            if ((this.getSCHUFAB2BResellingOperationCompleted == null)) {
                this.getSCHUFAB2BResellingOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSCHUFAB2BResellingOperationCompleted);
            }
            this.InvokeAsync("getSCHUFAB2BReselling", new object[] {
                        benutzer,
                        password,
                        userproject,
                        cmd,
                        Name,
                        rechtsform,
                        strasse,
                        plz,
                        ort,
                        land,
                        selpayment,
                        handelsregister,
                        betrag,
                        maxScore}, this.getSCHUFAB2BResellingOperationCompleted, userState);
        }
        
        private void OngetSCHUFAB2BResellingOperationCompleted(object arg) {
            if ((this.getSCHUFAB2BResellingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSCHUFAB2BResellingCompleted(this, new getSCHUFAB2BResellingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getDPAGJWT", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public dpagResponse getDPAGJWT(string benutzer, string password, string jwt, string requestParams) {
            object[] results = this.Invoke("getDPAGJWT", new object[] {
                        benutzer,
                        password,
                        jwt,
                        requestParams});
            return ((dpagResponse)(results[0]));
        }
        
        public void getDPAGJWTAsync(string benutzer, string password, string jwt, string requestParams) {
            this.getDPAGJWTAsync(benutzer, password, jwt, requestParams, null);
        }
        
        public void getDPAGJWTAsync(string benutzer, string password, string jwt, string requestParams, object userState) {
            if ((this.getDPAGJWTOperationCompleted == null)) {
                this.getDPAGJWTOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDPAGJWTOperationCompleted);
            }
            this.InvokeAsync("getDPAGJWT", new object[] {
                        benutzer,
                        password,
                        jwt,
                        requestParams}, this.getDPAGJWTOperationCompleted, userState);
        }
        
        private void OngetDPAGJWTOperationCompleted(object arg) {
            if ((this.getDPAGJWTCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDPAGJWTCompleted(this, new getDPAGJWTCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getConsumerInfo", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public schufaArray getConsumerInfo(string benutzer, string password, string risikolevel, string cmd, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort, string ordermail, string ordertel, string orderip, string betrag, string vflag, string vplz, string vstrasse, string vort, string vland, string land, string selpayment, string blacklist, string offline) {
            object[] results = this.Invoke("getConsumerInfo", new object[] {
                        benutzer,
                        password,
                        risikolevel,
                        cmd,
                        vname,
                        nname,
                        geschlecht,
                        gebdatum,
                        strasse,
                        plz,
                        ort,
                        ordermail,
                        ordertel,
                        orderip,
                        betrag,
                        vflag,
                        vplz,
                        vstrasse,
                        vort,
                        vland,
                        land,
                        selpayment,
                        blacklist,
                        offline});
            return ((schufaArray)(results[0]));
        }
        
        public void getConsumerInfoAsync(string benutzer, string password, string risikolevel, string cmd, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort, string ordermail, string ordertel, string orderip, string betrag, string vflag, string vplz, string vstrasse, string vort, string vland, string land, string selpayment, string blacklist, string offline) {
            this.getConsumerInfoAsync(benutzer, password, risikolevel, cmd, vname, nname, geschlecht, gebdatum, strasse, plz, ort, ordermail, ordertel, orderip, betrag, vflag, vplz, vstrasse, vort, vland, land, selpayment, blacklist, offline, null);
        }
        
        public void getConsumerInfoAsync(string benutzer, string password, string risikolevel, string cmd, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort, string ordermail, string ordertel, string orderip, string betrag, string vflag, string vplz, string vstrasse, string vort, string vland, string land, string selpayment, string blacklist, string offline, object userState) {
            if ((this.getConsumerInfoOperationCompleted == null)) {
                this.getConsumerInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetConsumerInfoOperationCompleted);
            }
            this.InvokeAsync("getConsumerInfo", new object[] {
                        benutzer,
                        password,
                        risikolevel,
                        cmd,
                        vname,
                        nname,
                        geschlecht,
                        gebdatum,
                        strasse,
                        plz,
                        ort,
                        ordermail,
                        ordertel,
                        orderip,
                        betrag,
                        vflag,
                        vplz,
                        vstrasse,
                        vort,
                        vland,
                        land,
                        selpayment,
                        blacklist,
                        offline}, this.getConsumerInfoOperationCompleted, userState);
        }
        
        private void OngetConsumerInfoOperationCompleted(object arg) {
            if ((this.getConsumerInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getConsumerInfoCompleted(this, new getConsumerInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getBoniversumRequest", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public schufaArray getBoniversumRequest(string benutzer, string password, string risikolevel, string cmd, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort, string ordermail, string ordertel, string orderip, string betrag, string vflag, string vplz, string vstrasse, string vort, string vland, string land, string intresse, string product) {
            object[] results = this.Invoke("getBoniversumRequest", new object[] {
                        benutzer,
                        password,
                        risikolevel,
                        cmd,
                        vname,
                        nname,
                        geschlecht,
                        gebdatum,
                        strasse,
                        plz,
                        ort,
                        ordermail,
                        ordertel,
                        orderip,
                        betrag,
                        vflag,
                        vplz,
                        vstrasse,
                        vort,
                        vland,
                        land,
                        intresse,
                        product});
            return ((schufaArray)(results[0]));
        }
        
        public void getBoniversumRequestAsync(string benutzer, string password, string risikolevel, string cmd, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort, string ordermail, string ordertel, string orderip, string betrag, string vflag, string vplz, string vstrasse, string vort, string vland, string land, string intresse, string product) {
            this.getBoniversumRequestAsync(benutzer, password, risikolevel, cmd, vname, nname, geschlecht, gebdatum, strasse, plz, ort, ordermail, ordertel, orderip, betrag, vflag, vplz, vstrasse, vort, vland, land, intresse, product, null);
        }
        
        public void getBoniversumRequestAsync(string benutzer, string password, string risikolevel, string cmd, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort, string ordermail, string ordertel, string orderip, string betrag, string vflag, string vplz, string vstrasse, string vort, string vland, string land, string intresse, string product, object userState) {
            if ((this.getBoniversumRequestOperationCompleted == null)) {
                this.getBoniversumRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetBoniversumRequestOperationCompleted);
            }
            this.InvokeAsync("getBoniversumRequest", new object[] {
                        benutzer,
                        password,
                        risikolevel,
                        cmd,
                        vname,
                        nname,
                        geschlecht,
                        gebdatum,
                        strasse,
                        plz,
                        ort,
                        ordermail,
                        ordertel,
                        orderip,
                        betrag,
                        vflag,
                        vplz,
                        vstrasse,
                        vort,
                        vland,
                        land,
                        intresse,
                        product}, this.getBoniversumRequestOperationCompleted, userState);
        }
        
        private void OngetBoniversumRequestOperationCompleted(object arg) {
            if ((this.getBoniversumRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getBoniversumRequestCompleted(this, new getBoniversumRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getBoniversumRequestReselling", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public schufaArray getBoniversumRequestReselling(string benutzer, string password, string risikolevel, string cmd, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort) {
            object[] results = this.Invoke("getBoniversumRequestReselling", new object[] {
                        benutzer,
                        password,
                        risikolevel,
                        cmd,
                        vname,
                        nname,
                        geschlecht,
                        gebdatum,
                        strasse,
                        plz,
                        ort});
            return ((schufaArray)(results[0]));
        }
        
        public void getBoniversumRequestResellingAsync(string benutzer, string password, string risikolevel, string cmd, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort) {
            this.getBoniversumRequestResellingAsync(benutzer, password, risikolevel, cmd, vname, nname, geschlecht, gebdatum, strasse, plz, ort, null);
        }
        
        public void getBoniversumRequestResellingAsync(string benutzer, string password, string risikolevel, string cmd, string vname, string nname, string geschlecht, string gebdatum, string strasse, string plz, string ort, object userState) {
            if ((this.getBoniversumRequestResellingOperationCompleted == null)) {
                this.getBoniversumRequestResellingOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetBoniversumRequestResellingOperationCompleted);
            }
            this.InvokeAsync("getBoniversumRequestReselling", new object[] {
                        benutzer,
                        password,
                        risikolevel,
                        cmd,
                        vname,
                        nname,
                        geschlecht,
                        gebdatum,
                        strasse,
                        plz,
                        ort}, this.getBoniversumRequestResellingOperationCompleted, userState);
        }
        
        private void OngetBoniversumRequestResellingOperationCompleted(object arg) {
            if ((this.getBoniversumRequestResellingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getBoniversumRequestResellingCompleted(this, new getBoniversumRequestResellingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getSCHUFAKennziffern", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public kennziffer[] getSCHUFAKennziffern(string benutzer, string password) {
            object[] results = this.Invoke("getSCHUFAKennziffern", new object[] {
                        benutzer,
                        password});
            return ((kennziffer[])(results[0]));
        }
        
        public void getSCHUFAKennziffernAsync(string benutzer, string password) {
            this.getSCHUFAKennziffernAsync(benutzer, password, null);
        }
        
        public void getSCHUFAKennziffernAsync(string benutzer, string password, object userState) {
            if ((this.getSCHUFAKennziffernOperationCompleted == null)) {
                this.getSCHUFAKennziffernOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSCHUFAKennziffernOperationCompleted);
            }
            this.InvokeAsync("getSCHUFAKennziffern", new object[] {
                        benutzer,
                        password}, this.getSCHUFAKennziffernOperationCompleted, userState);
        }
        
        private void OngetSCHUFAKennziffernOperationCompleted(object arg) {
            if ((this.getSCHUFAKennziffernCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSCHUFAKennziffernCompleted(this, new getSCHUFAKennziffernCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getPostDirekt", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public schufaArray getPostDirekt(string benutzer, string password, string firstname, string lastname, string city, string street, string zipcode) {
            object[] results = this.Invoke("getPostDirekt", new object[] {
                        benutzer,
                        password,
                        firstname,
                        lastname,
                        city,
                        street,
                        zipcode});
            return ((schufaArray)(results[0]));
        }
        
        public void getPostDirektAsync(string benutzer, string password, string firstname, string lastname, string city, string street, string zipcode) {
            this.getPostDirektAsync(benutzer, password, firstname, lastname, city, street, zipcode, null);
        }
        
        public void getPostDirektAsync(string benutzer, string password, string firstname, string lastname, string city, string street, string zipcode, object userState) {
            if ((this.getPostDirektOperationCompleted == null)) {
                this.getPostDirektOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPostDirektOperationCompleted);
            }
            this.InvokeAsync("getPostDirekt", new object[] {
                        benutzer,
                        password,
                        firstname,
                        lastname,
                        city,
                        street,
                        zipcode}, this.getPostDirektOperationCompleted, userState);
        }
        
        private void OngetPostDirektOperationCompleted(object arg) {
            if ((this.getPostDirektCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPostDirektCompleted(this, new getPostDirektCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getPostDirektDeliveryCheck", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public schufaArray getPostDirektDeliveryCheck(string benutzer, string password, string firstname, string lastname, string city, string street, string zipcode) {
            object[] results = this.Invoke("getPostDirektDeliveryCheck", new object[] {
                        benutzer,
                        password,
                        firstname,
                        lastname,
                        city,
                        street,
                        zipcode});
            return ((schufaArray)(results[0]));
        }
        
        public void getPostDirektDeliveryCheckAsync(string benutzer, string password, string firstname, string lastname, string city, string street, string zipcode) {
            this.getPostDirektDeliveryCheckAsync(benutzer, password, firstname, lastname, city, street, zipcode, null);
        }
        
        public void getPostDirektDeliveryCheckAsync(string benutzer, string password, string firstname, string lastname, string city, string street, string zipcode, object userState) {
            if ((this.getPostDirektDeliveryCheckOperationCompleted == null)) {
                this.getPostDirektDeliveryCheckOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPostDirektDeliveryCheckOperationCompleted);
            }
            this.InvokeAsync("getPostDirektDeliveryCheck", new object[] {
                        benutzer,
                        password,
                        firstname,
                        lastname,
                        city,
                        street,
                        zipcode}, this.getPostDirektDeliveryCheckOperationCompleted, userState);
        }
        
        private void OngetPostDirektDeliveryCheckOperationCompleted(object arg) {
            if ((this.getPostDirektDeliveryCheckCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPostDirektDeliveryCheckCompleted(this, new getPostDirektDeliveryCheckCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getProductInformation", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public product[] getProductInformation(string benutzer, string password) {
            object[] results = this.Invoke("getProductInformation", new object[] {
                        benutzer,
                        password});
            return ((product[])(results[0]));
        }
        
        public void getProductInformationAsync(string benutzer, string password) {
            this.getProductInformationAsync(benutzer, password, null);
        }
        
        public void getProductInformationAsync(string benutzer, string password, object userState) {
            if ((this.getProductInformationOperationCompleted == null)) {
                this.getProductInformationOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetProductInformationOperationCompleted);
            }
            this.InvokeAsync("getProductInformation", new object[] {
                        benutzer,
                        password}, this.getProductInformationOperationCompleted, userState);
        }
        
        private void OngetProductInformationOperationCompleted(object arg) {
            if ((this.getProductInformationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getProductInformationCompleted(this, new getProductInformationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}

#pragma warning restore 1591
