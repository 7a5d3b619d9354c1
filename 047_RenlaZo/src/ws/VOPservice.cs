namespace RenlaZo.ws {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="VOPserviceBinding", Namespace="urn:VOPservice")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(leaZeile))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Zeile))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(musterDokumente))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(musterArt))]
    public partial class VOPservice : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback getPaymentFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback registerNewCustomerOperationCompleted;
        
        private System.Threading.SendOrPostCallback addNewSubOperationCompleted;
        
        private System.Threading.SendOrPostCallback activateNewCustomerOperationCompleted;
        
        private System.Threading.SendOrPostCallback resendEmailOperationCompleted;
        
        private System.Threading.SendOrPostCallback checkProVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback checkUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback insertMSGOperationCompleted;
        
        private System.Threading.SendOrPostCallback newZEDocOperationCompleted;
        
        private System.Threading.SendOrPostCallback newAllDocOperationCompleted;
        
        private System.Threading.SendOrPostCallback getMusterArtOperationCompleted;
        
        private System.Threading.SendOrPostCallback getMusterListOperationCompleted;
        
        private System.Threading.SendOrPostCallback getMusterDokumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback setBlackListOperationCompleted;
        
        private System.Threading.SendOrPostCallback NewInkassoOperationCompleted;
        
        private System.Threading.SendOrPostCallback NewMahnungOperationCompleted;
        
        private System.Threading.SendOrPostCallback newZahlungserinnerungOperationCompleted;
        
        private System.Threading.SendOrPostCallback addNewChangeOperationCompleted;
        
        private System.Threading.SendOrPostCallback newDruckserviceOperationCompleted;
        
        private System.Threading.SendOrPostCallback SynchRechnungOperationCompleted;
        
        private System.Threading.SendOrPostCallback getStatOperationCompleted;
        
        private System.Threading.SendOrPostCallback statistikOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFKTOOperationCompleted;
        
        private System.Threading.SendOrPostCallback getLeaOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSchuldnerOperationCompleted;
        
        private System.Threading.SendOrPostCallback getVBDatenOperationCompleted;
        
        private System.Threading.SendOrPostCallback getLEAdocOperationCompleted;
        
        private System.Threading.SendOrPostCallback newOrderOperationCompleted;
        
        private System.Threading.SendOrPostCallback version_statisticOperationCompleted;
        
        private System.Threading.SendOrPostCallback handshakeOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public VOPservice() {
            this.Url = Core.ServiceUrl;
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
        
        public event getPaymentFileCompletedEventHandler getPaymentFileCompleted;
        
        public event registerNewCustomerCompletedEventHandler registerNewCustomerCompleted;
        
        public event addNewSubCompletedEventHandler addNewSubCompleted;
        
        public event activateNewCustomerCompletedEventHandler activateNewCustomerCompleted;
        
        public event resendEmailCompletedEventHandler resendEmailCompleted;
        
        public event checkProVersionCompletedEventHandler checkProVersionCompleted;
        
        public event checkUpdateCompletedEventHandler checkUpdateCompleted;
        
        public event insertMSGCompletedEventHandler insertMSGCompleted;
        
        public event newZEDocCompletedEventHandler newZEDocCompleted;
        
        public event newAllDocCompletedEventHandler newAllDocCompleted;
        
        public event getMusterArtCompletedEventHandler getMusterArtCompleted;
        
        public event getMusterListCompletedEventHandler getMusterListCompleted;
        
        public event getMusterDokumentCompletedEventHandler getMusterDokumentCompleted;
        
        public event setBlackListCompletedEventHandler setBlackListCompleted;
        
        public event NewInkassoCompletedEventHandler NewInkassoCompleted;
        
        public event NewMahnungCompletedEventHandler NewMahnungCompleted;
        
        public event newZahlungserinnerungCompletedEventHandler newZahlungserinnerungCompleted;
        
        public event addNewChangeCompletedEventHandler addNewChangeCompleted;
        
        public event newDruckserviceCompletedEventHandler newDruckserviceCompleted;
        
        public event SynchRechnungCompletedEventHandler SynchRechnungCompleted;
        
        public event getStatCompletedEventHandler getStatCompleted;
        
        public event statistikCompletedEventHandler statistikCompleted;
        
        public event getFKTOCompletedEventHandler getFKTOCompleted;
        
        public event getLeaCompletedEventHandler getLeaCompleted;
        
        public event getSchuldnerCompletedEventHandler getSchuldnerCompleted;
        
        public event getVBDatenCompletedEventHandler getVBDatenCompleted;
        
        public event getLEAdocCompletedEventHandler getLEAdocCompleted;
        
        public event newOrderCompletedEventHandler newOrderCompleted;
        
        public event version_statisticCompletedEventHandler version_statisticCompleted;
        
        public event handshakeCompletedEventHandler handshakeCompleted;
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getPaymentFile", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public Steuerdatei getPaymentFile(string user, string pass, string vwz, string fValue) {
            object[] results = this.Invoke("getPaymentFile", new object[] {
                        user,
                        pass,
                        vwz,
                        fValue});
            return ((Steuerdatei)(results[0]));
        }
        
        public void getPaymentFileAsync(string user, string pass, string vwz, string fValue) {
            this.getPaymentFileAsync(user, pass, vwz, fValue, null);
        }
        
        public void getPaymentFileAsync(string user, string pass, string vwz, string fValue, object userState) {
            if ((this.getPaymentFileOperationCompleted == null)) {
                this.getPaymentFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPaymentFileOperationCompleted);
            }
            this.InvokeAsync("getPaymentFile", new object[] {
                        user,
                        pass,
                        vwz,
                        fValue}, this.getPaymentFileOperationCompleted, userState);
        }
        
        private void OngetPaymentFileOperationCompleted(object arg) {
            if ((this.getPaymentFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPaymentFileCompleted(this, new getPaymentFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#registerNewCustomer", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public newCustomerArray registerNewCustomer(string iName, string iUnternehmer, string iStrasse, string iPLZ, string iOrt, string iLand, string iTel, string iFax, string iMail, string iWWW, string iKontoinhaber, string iKontonr, string iBLZ, string iBank, string iBAN, string iBIC, string iUSTD, string iSteuerNR, string iGLID, string iBAnrede, string iBVorname, string iBNachname, string iBTel, string iBFax, string iBMobil, string iBMail, string iVVorname, string iVNachname, string iVStrasse, string iVPLZ, string iVORT, string iVAnrede, string handle, string vsteuer) {
            object[] results = this.Invoke("registerNewCustomer", new object[] {
                        iName,
                        iUnternehmer,
                        iStrasse,
                        iPLZ,
                        iOrt,
                        iLand,
                        iTel,
                        iFax,
                        iMail,
                        iWWW,
                        iKontoinhaber,
                        iKontonr,
                        iBLZ,
                        iBank,
                        iBAN,
                        iBIC,
                        iUSTD,
                        iSteuerNR,
                        iGLID,
                        iBAnrede,
                        iBVorname,
                        iBNachname,
                        iBTel,
                        iBFax,
                        iBMobil,
                        iBMail,
                        iVVorname,
                        iVNachname,
                        iVStrasse,
                        iVPLZ,
                        iVORT,
                        iVAnrede,
                        handle,
                        vsteuer});
            return ((newCustomerArray)(results[0]));
        }
        
        public void registerNewCustomerAsync(string iName, string iUnternehmer, string iStrasse, string iPLZ, string iOrt, string iLand, string iTel, string iFax, string iMail, string iWWW, string iKontoinhaber, string iKontonr, string iBLZ, string iBank, string iBAN, string iBIC, string iUSTD, string iSteuerNR, string iGLID, string iBAnrede, string iBVorname, string iBNachname, string iBTel, string iBFax, string iBMobil, string iBMail, string iVVorname, string iVNachname, string iVStrasse, string iVPLZ, string iVORT, string iVAnrede, string handle, string vsteuer) {
            this.registerNewCustomerAsync(iName, iUnternehmer, iStrasse, iPLZ, iOrt, iLand, iTel, iFax, iMail, iWWW, iKontoinhaber, iKontonr, iBLZ, iBank, iBAN, iBIC, iUSTD, iSteuerNR, iGLID, iBAnrede, iBVorname, iBNachname, iBTel, iBFax, iBMobil, iBMail, iVVorname, iVNachname, iVStrasse, iVPLZ, iVORT, iVAnrede, handle, vsteuer, null);
        }
        
        public void registerNewCustomerAsync(string iName, string iUnternehmer, string iStrasse, string iPLZ, string iOrt, string iLand, string iTel, string iFax, string iMail, string iWWW, string iKontoinhaber, string iKontonr, string iBLZ, string iBank, string iBAN, string iBIC, string iUSTD, string iSteuerNR, string iGLID, string iBAnrede, string iBVorname, string iBNachname, string iBTel, string iBFax, string iBMobil, string iBMail, string iVVorname, string iVNachname, string iVStrasse, string iVPLZ, string iVORT, string iVAnrede, string handle, string vsteuer, object userState) {
            if ((this.registerNewCustomerOperationCompleted == null)) {
                this.registerNewCustomerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnregisterNewCustomerOperationCompleted);
            }
            this.InvokeAsync("registerNewCustomer", new object[] {
                        iName,
                        iUnternehmer,
                        iStrasse,
                        iPLZ,
                        iOrt,
                        iLand,
                        iTel,
                        iFax,
                        iMail,
                        iWWW,
                        iKontoinhaber,
                        iKontonr,
                        iBLZ,
                        iBank,
                        iBAN,
                        iBIC,
                        iUSTD,
                        iSteuerNR,
                        iGLID,
                        iBAnrede,
                        iBVorname,
                        iBNachname,
                        iBTel,
                        iBFax,
                        iBMobil,
                        iBMail,
                        iVVorname,
                        iVNachname,
                        iVStrasse,
                        iVPLZ,
                        iVORT,
                        iVAnrede,
                        handle,
                        vsteuer}, this.registerNewCustomerOperationCompleted, userState);
        }
        
        private void OnregisterNewCustomerOperationCompleted(object arg) {
            if ((this.registerNewCustomerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.registerNewCustomerCompleted(this, new registerNewCustomerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#addNewSub", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public newSubArray addNewSub(string user, string pass, string iName, string iUnternehmer, string iStrasse, string iPLZ, string iOrt, string iLand, string iTel, string iFax, string iMail, string iWWW, string iKontoinhaber, string iKontonr, string iBLZ, string iBank, string iBAN, string iBIC, string iUSTD, string iSteuerNR, string iGLID, string iBAnrede, string iBVorname, string iBNachname, string iBTel, string iBFax, string iBMobil, string iBMail, string iVVorname, string iVNachname, string iVStrasse, string iVPLZ, string iVORT, string iVAnrede, string vsteuer) {
            object[] results = this.Invoke("addNewSub", new object[] {
                        user,
                        pass,
                        iName,
                        iUnternehmer,
                        iStrasse,
                        iPLZ,
                        iOrt,
                        iLand,
                        iTel,
                        iFax,
                        iMail,
                        iWWW,
                        iKontoinhaber,
                        iKontonr,
                        iBLZ,
                        iBank,
                        iBAN,
                        iBIC,
                        iUSTD,
                        iSteuerNR,
                        iGLID,
                        iBAnrede,
                        iBVorname,
                        iBNachname,
                        iBTel,
                        iBFax,
                        iBMobil,
                        iBMail,
                        iVVorname,
                        iVNachname,
                        iVStrasse,
                        iVPLZ,
                        iVORT,
                        iVAnrede,
                        vsteuer});
            return ((newSubArray)(results[0]));
        }
        
        public void addNewSubAsync(string user, string pass, string iName, string iUnternehmer, string iStrasse, string iPLZ, string iOrt, string iLand, string iTel, string iFax, string iMail, string iWWW, string iKontoinhaber, string iKontonr, string iBLZ, string iBank, string iBAN, string iBIC, string iUSTD, string iSteuerNR, string iGLID, string iBAnrede, string iBVorname, string iBNachname, string iBTel, string iBFax, string iBMobil, string iBMail, string iVVorname, string iVNachname, string iVStrasse, string iVPLZ, string iVORT, string iVAnrede, string vsteuer) {
            this.addNewSubAsync(user, pass, iName, iUnternehmer, iStrasse, iPLZ, iOrt, iLand, iTel, iFax, iMail, iWWW, iKontoinhaber, iKontonr, iBLZ, iBank, iBAN, iBIC, iUSTD, iSteuerNR, iGLID, iBAnrede, iBVorname, iBNachname, iBTel, iBFax, iBMobil, iBMail, iVVorname, iVNachname, iVStrasse, iVPLZ, iVORT, iVAnrede, vsteuer, null);
        }
        
        public void addNewSubAsync(string user, string pass, string iName, string iUnternehmer, string iStrasse, string iPLZ, string iOrt, string iLand, string iTel, string iFax, string iMail, string iWWW, string iKontoinhaber, string iKontonr, string iBLZ, string iBank, string iBAN, string iBIC, string iUSTD, string iSteuerNR, string iGLID, string iBAnrede, string iBVorname, string iBNachname, string iBTel, string iBFax, string iBMobil, string iBMail, string iVVorname, string iVNachname, string iVStrasse, string iVPLZ, string iVORT, string iVAnrede, string vsteuer, object userState) {
            if ((this.addNewSubOperationCompleted == null)) {
                this.addNewSubOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddNewSubOperationCompleted);
            }
            this.InvokeAsync("addNewSub", new object[] {
                        user,
                        pass,
                        iName,
                        iUnternehmer,
                        iStrasse,
                        iPLZ,
                        iOrt,
                        iLand,
                        iTel,
                        iFax,
                        iMail,
                        iWWW,
                        iKontoinhaber,
                        iKontonr,
                        iBLZ,
                        iBank,
                        iBAN,
                        iBIC,
                        iUSTD,
                        iSteuerNR,
                        iGLID,
                        iBAnrede,
                        iBVorname,
                        iBNachname,
                        iBTel,
                        iBFax,
                        iBMobil,
                        iBMail,
                        iVVorname,
                        iVNachname,
                        iVStrasse,
                        iVPLZ,
                        iVORT,
                        iVAnrede,
                        vsteuer}, this.addNewSubOperationCompleted, userState);
        }
        
        private void OnaddNewSubOperationCompleted(object arg) {
            if ((this.addNewSubCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addNewSubCompleted(this, new addNewSubCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#activateNewCustomer", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("ausgabe")]
        public activeCustomerArray activateNewCustomer(string adrID, string auth, string handle) {
            object[] results = this.Invoke("activateNewCustomer", new object[] {
                        adrID,
                        auth,
                        handle});
            return ((activeCustomerArray)(results[0]));
        }
        
        public void activateNewCustomerAsync(string adrID, string auth, string handle) {
            this.activateNewCustomerAsync(adrID, auth, handle, null);
        }
        
        public void activateNewCustomerAsync(string adrID, string auth, string handle, object userState) {
            if ((this.activateNewCustomerOperationCompleted == null)) {
                this.activateNewCustomerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnactivateNewCustomerOperationCompleted);
            }
            this.InvokeAsync("activateNewCustomer", new object[] {
                        adrID,
                        auth,
                        handle}, this.activateNewCustomerOperationCompleted, userState);
        }
        
        private void OnactivateNewCustomerOperationCompleted(object arg) {
            if ((this.activateNewCustomerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.activateNewCustomerCompleted(this, new activateNewCustomerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#resendEmail", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("ausgabe")]
        public emailArr resendEmail(string adrID, string handle) {
            object[] results = this.Invoke("resendEmail", new object[] {
                        adrID,
                        handle});
            return ((emailArr)(results[0]));
        }
        
        public void resendEmailAsync(string adrID, string handle) {
            this.resendEmailAsync(adrID, handle, null);
        }
        
        public void resendEmailAsync(string adrID, string handle, object userState) {
            if ((this.resendEmailOperationCompleted == null)) {
                this.resendEmailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnresendEmailOperationCompleted);
            }
            this.InvokeAsync("resendEmail", new object[] {
                        adrID,
                        handle}, this.resendEmailOperationCompleted, userState);
        }
        
        private void OnresendEmailOperationCompleted(object arg) {
            if ((this.resendEmailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.resendEmailCompleted(this, new resendEmailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#checkProVersion", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("status")]
        public proArray checkProVersion(string user, string pass, string inputkey, string inputversion, string action) {
            object[] results = this.Invoke("checkProVersion", new object[] {
                        user,
                        pass,
                        inputkey,
                        inputversion,
                        action});
            return ((proArray)(results[0]));
        }
        
        public void checkProVersionAsync(string user, string pass, string inputkey, string inputversion, string action) {
            this.checkProVersionAsync(user, pass, inputkey, inputversion, action, null);
        }
        
        public void checkProVersionAsync(string user, string pass, string inputkey, string inputversion, string action, object userState) {
            if ((this.checkProVersionOperationCompleted == null)) {
                this.checkProVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OncheckProVersionOperationCompleted);
            }
            this.InvokeAsync("checkProVersion", new object[] {
                        user,
                        pass,
                        inputkey,
                        inputversion,
                        action}, this.checkProVersionOperationCompleted, userState);
        }
        
        private void OncheckProVersionOperationCompleted(object arg) {
            if ((this.checkProVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.checkProVersionCompleted(this, new checkProVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#checkUpdate", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public updateArray checkUpdate([System.Xml.Serialization.SoapElementAttribute("checkUpdate")] string checkUpdate1, string torvezo) {
            object[] results = this.Invoke("checkUpdate", new object[] {
                        checkUpdate1,
                        torvezo});
            return ((updateArray)(results[0]));
        }
        
        public void checkUpdateAsync(string checkUpdate1, string torvezo) {
            this.checkUpdateAsync(checkUpdate1, torvezo, null);
        }
        
        public void checkUpdateAsync(string checkUpdate1, string torvezo, object userState) {
            if ((this.checkUpdateOperationCompleted == null)) {
                this.checkUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OncheckUpdateOperationCompleted);
            }
            this.InvokeAsync("checkUpdate", new object[] {
                        checkUpdate1,
                        torvezo}, this.checkUpdateOperationCompleted, userState);
        }
        
        private void OncheckUpdateOperationCompleted(object arg) {
            if ((this.checkUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.checkUpdateCompleted(this, new checkUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#insertMSG", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public msgArray insertMSG(string user, string pass, string bsid, string wegen, string msg, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] pdf) {
            object[] results = this.Invoke("insertMSG", new object[] {
                        user,
                        pass,
                        bsid,
                        wegen,
                        msg,
                        pdf});
            return ((msgArray)(results[0]));
        }
        
        public void insertMSGAsync(string user, string pass, string bsid, string wegen, string msg, byte[] pdf) {
            this.insertMSGAsync(user, pass, bsid, wegen, msg, pdf, null);
        }
        
        public void insertMSGAsync(string user, string pass, string bsid, string wegen, string msg, byte[] pdf, object userState) {
            if ((this.insertMSGOperationCompleted == null)) {
                this.insertMSGOperationCompleted = new System.Threading.SendOrPostCallback(this.OninsertMSGOperationCompleted);
            }
            this.InvokeAsync("insertMSG", new object[] {
                        user,
                        pass,
                        bsid,
                        wegen,
                        msg,
                        pdf}, this.insertMSGOperationCompleted, userState);
        }
        
        private void OninsertMSGOperationCompleted(object arg) {
            if ((this.insertMSGCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.insertMSGCompleted(this, new insertMSGCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#newZEDoc", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public zEDocArray newZEDoc(string user, string pass, string art, string cRechnungsNr, string cKorrekturNr, string cmd, string checksum, string file, string kRechnung, string kkorrektur) {
            object[] results = this.Invoke("newZEDoc", new object[] {
                        user,
                        pass,
                        art,
                        cRechnungsNr,
                        cKorrekturNr,
                        cmd,
                        checksum,
                        file,
                        kRechnung,
                        kkorrektur});
            return ((zEDocArray)(results[0]));
        }
        
        public void newZEDocAsync(string user, string pass, string art, string cRechnungsNr, string cKorrekturNr, string cmd, string checksum, string file, string kRechnung, string kkorrektur) {
            this.newZEDocAsync(user, pass, art, cRechnungsNr, cKorrekturNr, cmd, checksum, file, kRechnung, kkorrektur, null);
        }
        
        public void newZEDocAsync(string user, string pass, string art, string cRechnungsNr, string cKorrekturNr, string cmd, string checksum, string file, string kRechnung, string kkorrektur, object userState) {
            if ((this.newZEDocOperationCompleted == null)) {
                this.newZEDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnnewZEDocOperationCompleted);
            }
            this.InvokeAsync("newZEDoc", new object[] {
                        user,
                        pass,
                        art,
                        cRechnungsNr,
                        cKorrekturNr,
                        cmd,
                        checksum,
                        file,
                        kRechnung,
                        kkorrektur}, this.newZEDocOperationCompleted, userState);
        }
        
        private void OnnewZEDocOperationCompleted(object arg) {
            if ((this.newZEDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.newZEDocCompleted(this, new newZEDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#newAllDoc", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public allDocArray newAllDoc(string user, string pass, string art, string cRechnungsNr, string cKorrekturNr, string cmd, string checksum, string file, string kRechnung, string kkorrektur) {
            object[] results = this.Invoke("newAllDoc", new object[] {
                        user,
                        pass,
                        art,
                        cRechnungsNr,
                        cKorrekturNr,
                        cmd,
                        checksum,
                        file,
                        kRechnung,
                        kkorrektur});
            return ((allDocArray)(results[0]));
        }
        
        public void newAllDocAsync(string user, string pass, string art, string cRechnungsNr, string cKorrekturNr, string cmd, string checksum, string file, string kRechnung, string kkorrektur) {
            this.newAllDocAsync(user, pass, art, cRechnungsNr, cKorrekturNr, cmd, checksum, file, kRechnung, kkorrektur, null);
        }
        
        public void newAllDocAsync(string user, string pass, string art, string cRechnungsNr, string cKorrekturNr, string cmd, string checksum, string file, string kRechnung, string kkorrektur, object userState) {
            if ((this.newAllDocOperationCompleted == null)) {
                this.newAllDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnnewAllDocOperationCompleted);
            }
            this.InvokeAsync("newAllDoc", new object[] {
                        user,
                        pass,
                        art,
                        cRechnungsNr,
                        cKorrekturNr,
                        cmd,
                        checksum,
                        file,
                        kRechnung,
                        kkorrektur}, this.newAllDocOperationCompleted, userState);
        }
        
        private void OnnewAllDocOperationCompleted(object arg) {
            if ((this.newAllDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.newAllDocCompleted(this, new newAllDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getMusterArt", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public musterArt[] getMusterArt(string handle) {
            object[] results = this.Invoke("getMusterArt", new object[] {
                        handle});
            return ((musterArt[])(results[0]));
        }
        
        public void getMusterArtAsync(string handle) {
            this.getMusterArtAsync(handle, null);
        }
        
        public void getMusterArtAsync(string handle, object userState) {
            if ((this.getMusterArtOperationCompleted == null)) {
                this.getMusterArtOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMusterArtOperationCompleted);
            }
            this.InvokeAsync("getMusterArt", new object[] {
                        handle}, this.getMusterArtOperationCompleted, userState);
        }
        
        private void OngetMusterArtOperationCompleted(object arg) {
            if ((this.getMusterArtCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMusterArtCompleted(this, new getMusterArtCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getMusterList", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public musterDokumente[] getMusterList(string handle, string art) {
            object[] results = this.Invoke("getMusterList", new object[] {
                        handle,
                        art});
            return ((musterDokumente[])(results[0]));
        }
        
        public void getMusterListAsync(string handle, string art) {
            this.getMusterListAsync(handle, art, null);
        }
        
        public void getMusterListAsync(string handle, string art, object userState) {
            if ((this.getMusterListOperationCompleted == null)) {
                this.getMusterListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMusterListOperationCompleted);
            }
            this.InvokeAsync("getMusterList", new object[] {
                        handle,
                        art}, this.getMusterListOperationCompleted, userState);
        }
        
        private void OngetMusterListOperationCompleted(object arg) {
            if ((this.getMusterListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMusterListCompleted(this, new getMusterListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getMusterDokument", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public musterDok getMusterDokument(string handle, string id) {
            object[] results = this.Invoke("getMusterDokument", new object[] {
                        handle,
                        id});
            return ((musterDok)(results[0]));
        }
        
        public void getMusterDokumentAsync(string handle, string id) {
            this.getMusterDokumentAsync(handle, id, null);
        }
        
        public void getMusterDokumentAsync(string handle, string id, object userState) {
            if ((this.getMusterDokumentOperationCompleted == null)) {
                this.getMusterDokumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMusterDokumentOperationCompleted);
            }
            this.InvokeAsync("getMusterDokument", new object[] {
                        handle,
                        id}, this.getMusterDokumentOperationCompleted, userState);
        }
        
        private void OngetMusterDokumentOperationCompleted(object arg) {
            if ((this.getMusterDokumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMusterDokumentCompleted(this, new getMusterDokumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#setBlackList", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public BlacklistEntry setBlackList(string user, string passwd, string vorname, string nachname, string plz, string ort, string strasse, string geb, string kRechnung, bool delete) {
            object[] results = this.Invoke("setBlackList", new object[] {
                        user,
                        passwd,
                        vorname,
                        nachname,
                        plz,
                        ort,
                        strasse,
                        geb,
                        kRechnung,
                        delete});
            return ((BlacklistEntry)(results[0]));
        }
        
        public void setBlackListAsync(string user, string passwd, string vorname, string nachname, string plz, string ort, string strasse, string geb, string kRechnung, bool delete) {
            this.setBlackListAsync(user, passwd, vorname, nachname, plz, ort, strasse, geb, kRechnung, delete, null);
        }
        
        public void setBlackListAsync(string user, string passwd, string vorname, string nachname, string plz, string ort, string strasse, string geb, string kRechnung, bool delete, object userState) {
            if ((this.setBlackListOperationCompleted == null)) {
                this.setBlackListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetBlackListOperationCompleted);
            }
            this.InvokeAsync("setBlackList", new object[] {
                        user,
                        passwd,
                        vorname,
                        nachname,
                        plz,
                        ort,
                        strasse,
                        geb,
                        kRechnung,
                        delete}, this.setBlackListOperationCompleted, userState);
        }
        
        private void OnsetBlackListOperationCompleted(object arg) {
            if ((this.setBlackListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setBlackListCompleted(this, new setBlackListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#NewInkasso", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public auftragArray NewInkasso(string user, string pass, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] auftrag, int checksum, string kRechnung, string rechnung) {
            object[] results = this.Invoke("NewInkasso", new object[] {
                        user,
                        pass,
                        auftrag,
                        checksum,
                        kRechnung,
                        rechnung});
            return ((auftragArray)(results[0]));
        }
        
        public void NewInkassoAsync(string user, string pass, byte[] auftrag, int checksum, string kRechnung, string rechnung) {
            this.NewInkassoAsync(user, pass, auftrag, checksum, kRechnung, rechnung, null);
        }
        
        public void NewInkassoAsync(string user, string pass, byte[] auftrag, int checksum, string kRechnung, string rechnung, object userState) {
            if ((this.NewInkassoOperationCompleted == null)) {
                this.NewInkassoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNewInkassoOperationCompleted);
            }
            this.InvokeAsync("NewInkasso", new object[] {
                        user,
                        pass,
                        auftrag,
                        checksum,
                        kRechnung,
                        rechnung}, this.NewInkassoOperationCompleted, userState);
        }
        
        private void OnNewInkassoOperationCompleted(object arg) {
            if ((this.NewInkassoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.NewInkassoCompleted(this, new NewInkassoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#NewMahnung", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public auftragArray NewMahnung(string user, string pass, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] auftrag, int checksum, string kRechnung, string rechnung) {
            object[] results = this.Invoke("NewMahnung", new object[] {
                        user,
                        pass,
                        auftrag,
                        checksum,
                        kRechnung,
                        rechnung});
            return ((auftragArray)(results[0]));
        }
        
        public void NewMahnungAsync(string user, string pass, byte[] auftrag, int checksum, string kRechnung, string rechnung) {
            this.NewMahnungAsync(user, pass, auftrag, checksum, kRechnung, rechnung, null);
        }
        
        public void NewMahnungAsync(string user, string pass, byte[] auftrag, int checksum, string kRechnung, string rechnung, object userState) {
            if ((this.NewMahnungOperationCompleted == null)) {
                this.NewMahnungOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNewMahnungOperationCompleted);
            }
            this.InvokeAsync("NewMahnung", new object[] {
                        user,
                        pass,
                        auftrag,
                        checksum,
                        kRechnung,
                        rechnung}, this.NewMahnungOperationCompleted, userState);
        }
        
        private void OnNewMahnungOperationCompleted(object arg) {
            if ((this.NewMahnungCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.NewMahnungCompleted(this, new NewMahnungCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#newZahlungserinnerung", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public auftragArray newZahlungserinnerung(string user, string pass, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] auftrag, int checksum, string kRechnung, string zeart, string rechnung) {
            object[] results = this.Invoke("newZahlungserinnerung", new object[] {
                        user,
                        pass,
                        auftrag,
                        checksum,
                        kRechnung,
                        zeart,
                        rechnung});
            return ((auftragArray)(results[0]));
        }
        
        public void newZahlungserinnerungAsync(string user, string pass, byte[] auftrag, int checksum, string kRechnung, string zeart, string rechnung) {
            this.newZahlungserinnerungAsync(user, pass, auftrag, checksum, kRechnung, zeart, rechnung, null);
        }
        
        public void newZahlungserinnerungAsync(string user, string pass, byte[] auftrag, int checksum, string kRechnung, string zeart, string rechnung, object userState) {
            if ((this.newZahlungserinnerungOperationCompleted == null)) {
                this.newZahlungserinnerungOperationCompleted = new System.Threading.SendOrPostCallback(this.OnnewZahlungserinnerungOperationCompleted);
            }
            this.InvokeAsync("newZahlungserinnerung", new object[] {
                        user,
                        pass,
                        auftrag,
                        checksum,
                        kRechnung,
                        zeart,
                        rechnung}, this.newZahlungserinnerungOperationCompleted, userState);
        }
        
        private void OnnewZahlungserinnerungOperationCompleted(object arg) {
            if ((this.newZahlungserinnerungCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.newZahlungserinnerungCompleted(this, new newZahlungserinnerungCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#addNewChange", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public newChangeArray addNewChange(string user, string pass, string art, string cRechnungsNr, string cKorrekturNr, string dErstellt, string nZahlungsZiel, string nInkassoStatus, string cBezahlt, string cKundenNr, string cFirma, string cAnrede, string cTitel, string cVorname, string cName, string cStrasse, string cPLZ, string cOrt, string cLand, string cTel, string cFax, string cEMail, string cMobil, string cZHaenden, string cGeburtstag, string nDebitorennr, string cAdressZusatz, string cSperre, string kRechnung, string Betrag, string cmd) {
            object[] results = this.Invoke("addNewChange", new object[] {
                        user,
                        pass,
                        art,
                        cRechnungsNr,
                        cKorrekturNr,
                        dErstellt,
                        nZahlungsZiel,
                        nInkassoStatus,
                        cBezahlt,
                        cKundenNr,
                        cFirma,
                        cAnrede,
                        cTitel,
                        cVorname,
                        cName,
                        cStrasse,
                        cPLZ,
                        cOrt,
                        cLand,
                        cTel,
                        cFax,
                        cEMail,
                        cMobil,
                        cZHaenden,
                        cGeburtstag,
                        nDebitorennr,
                        cAdressZusatz,
                        cSperre,
                        kRechnung,
                        Betrag,
                        cmd});
            return ((newChangeArray)(results[0]));
        }
        
        public void addNewChangeAsync(string user, string pass, string art, string cRechnungsNr, string cKorrekturNr, string dErstellt, string nZahlungsZiel, string nInkassoStatus, string cBezahlt, string cKundenNr, string cFirma, string cAnrede, string cTitel, string cVorname, string cName, string cStrasse, string cPLZ, string cOrt, string cLand, string cTel, string cFax, string cEMail, string cMobil, string cZHaenden, string cGeburtstag, string nDebitorennr, string cAdressZusatz, string cSperre, string kRechnung, string Betrag, string cmd) {
            this.addNewChangeAsync(user, pass, art, cRechnungsNr, cKorrekturNr, dErstellt, nZahlungsZiel, nInkassoStatus, cBezahlt, cKundenNr, cFirma, cAnrede, cTitel, cVorname, cName, cStrasse, cPLZ, cOrt, cLand, cTel, cFax, cEMail, cMobil, cZHaenden, cGeburtstag, nDebitorennr, cAdressZusatz, cSperre, kRechnung, Betrag, cmd, null);
        }
        
        public void addNewChangeAsync(string user, string pass, string art, string cRechnungsNr, string cKorrekturNr, string dErstellt, string nZahlungsZiel, string nInkassoStatus, string cBezahlt, string cKundenNr, string cFirma, string cAnrede, string cTitel, string cVorname, string cName, string cStrasse, string cPLZ, string cOrt, string cLand, string cTel, string cFax, string cEMail, string cMobil, string cZHaenden, string cGeburtstag, string nDebitorennr, string cAdressZusatz, string cSperre, string kRechnung, string Betrag, string cmd, object userState) {
            if ((this.addNewChangeOperationCompleted == null)) {
                this.addNewChangeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddNewChangeOperationCompleted);
            }
            this.InvokeAsync("addNewChange", new object[] {
                        user,
                        pass,
                        art,
                        cRechnungsNr,
                        cKorrekturNr,
                        dErstellt,
                        nZahlungsZiel,
                        nInkassoStatus,
                        cBezahlt,
                        cKundenNr,
                        cFirma,
                        cAnrede,
                        cTitel,
                        cVorname,
                        cName,
                        cStrasse,
                        cPLZ,
                        cOrt,
                        cLand,
                        cTel,
                        cFax,
                        cEMail,
                        cMobil,
                        cZHaenden,
                        cGeburtstag,
                        nDebitorennr,
                        cAdressZusatz,
                        cSperre,
                        kRechnung,
                        Betrag,
                        cmd}, this.addNewChangeOperationCompleted, userState);
        }
        
        private void OnaddNewChangeOperationCompleted(object arg) {
            if ((this.addNewChangeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.addNewChangeCompleted(this, new addNewChangeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#newDruckservice", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public auftragArray newDruckservice(string user, string pass, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] auftrag, int checksum, string kRechnung, string zeart, string rechnung, string vorlageKunde) {
            object[] results = this.Invoke("newDruckservice", new object[] {
                        user,
                        pass,
                        auftrag,
                        checksum,
                        kRechnung,
                        zeart,
                        rechnung,
                        vorlageKunde});
            return ((auftragArray)(results[0]));
        }
        
        public void newDruckserviceAsync(string user, string pass, byte[] auftrag, int checksum, string kRechnung, string zeart, string rechnung, string vorlageKunde) {
            this.newDruckserviceAsync(user, pass, auftrag, checksum, kRechnung, zeart, rechnung, vorlageKunde, null);
        }
        
        public void newDruckserviceAsync(string user, string pass, byte[] auftrag, int checksum, string kRechnung, string zeart, string rechnung, string vorlageKunde, object userState) {
            if ((this.newDruckserviceOperationCompleted == null)) {
                this.newDruckserviceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnnewDruckserviceOperationCompleted);
            }
            this.InvokeAsync("newDruckservice", new object[] {
                        user,
                        pass,
                        auftrag,
                        checksum,
                        kRechnung,
                        zeart,
                        rechnung,
                        vorlageKunde}, this.newDruckserviceOperationCompleted, userState);
        }
        
        private void OnnewDruckserviceOperationCompleted(object arg) {
            if ((this.newDruckserviceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.newDruckserviceCompleted(this, new newDruckserviceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#SynchRechnung", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public ResponseRechnung SynchRechnung(string user, string pass, string kRechnung, string syncDocument) {
            object[] results = this.Invoke("SynchRechnung", new object[] {
                        user,
                        pass,
                        kRechnung,
                        syncDocument});
            return ((ResponseRechnung)(results[0]));
        }
        
        public void SynchRechnungAsync(string user, string pass, string kRechnung, string syncDocument) {
            this.SynchRechnungAsync(user, pass, kRechnung, syncDocument, null);
        }
        
        public void SynchRechnungAsync(string user, string pass, string kRechnung, string syncDocument, object userState) {
            if ((this.SynchRechnungOperationCompleted == null)) {
                this.SynchRechnungOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSynchRechnungOperationCompleted);
            }
            this.InvokeAsync("SynchRechnung", new object[] {
                        user,
                        pass,
                        kRechnung,
                        syncDocument}, this.SynchRechnungOperationCompleted, userState);
        }
        
        private void OnSynchRechnungOperationCompleted(object arg) {
            if ((this.SynchRechnungCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SynchRechnungCompleted(this, new SynchRechnungCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getStat", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public Zeile[] getStat(string user, string pass, string mandids) {
            object[] results = this.Invoke("getStat", new object[] {
                        user,
                        pass,
                        mandids});
            return ((Zeile[])(results[0]));
        }
        
        public void getStatAsync(string user, string pass, string mandids) {
            this.getStatAsync(user, pass, mandids, null);
        }
        
        public void getStatAsync(string user, string pass, string mandids, object userState) {
            if ((this.getStatOperationCompleted == null)) {
                this.getStatOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetStatOperationCompleted);
            }
            this.InvokeAsync("getStat", new object[] {
                        user,
                        pass,
                        mandids}, this.getStatOperationCompleted, userState);
        }
        
        private void OngetStatOperationCompleted(object arg) {
            if ((this.getStatCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getStatCompleted(this, new getStatCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#statistik", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public statarray statistik(string user, string pass, string mandids) {
            object[] results = this.Invoke("statistik", new object[] {
                        user,
                        pass,
                        mandids});
            return ((statarray)(results[0]));
        }
        
        public void statistikAsync(string user, string pass, string mandids) {
            this.statistikAsync(user, pass, mandids, null);
        }
        
        public void statistikAsync(string user, string pass, string mandids, object userState) {
            if ((this.statistikOperationCompleted == null)) {
                this.statistikOperationCompleted = new System.Threading.SendOrPostCallback(this.OnstatistikOperationCompleted);
            }
            this.InvokeAsync("statistik", new object[] {
                        user,
                        pass,
                        mandids}, this.statistikOperationCompleted, userState);
        }
        
        private void OnstatistikOperationCompleted(object arg) {
            if ((this.statistikCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.statistikCompleted(this, new statistikCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getFKTO", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public fktoArray getFKTO(string user, string pass, string bsid, string wegen) {
            object[] results = this.Invoke("getFKTO", new object[] {
                        user,
                        pass,
                        bsid,
                        wegen});
            return ((fktoArray)(results[0]));
        }
        
        public void getFKTOAsync(string user, string pass, string bsid, string wegen) {
            this.getFKTOAsync(user, pass, bsid, wegen, null);
        }
        
        public void getFKTOAsync(string user, string pass, string bsid, string wegen, object userState) {
            if ((this.getFKTOOperationCompleted == null)) {
                this.getFKTOOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFKTOOperationCompleted);
            }
            this.InvokeAsync("getFKTO", new object[] {
                        user,
                        pass,
                        bsid,
                        wegen}, this.getFKTOOperationCompleted, userState);
        }
        
        private void OngetFKTOOperationCompleted(object arg) {
            if ((this.getFKTOCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFKTOCompleted(this, new getFKTOCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getLea", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public leaZeile[] getLea(string user, string pass, string bsid, string wegen) {
            object[] results = this.Invoke("getLea", new object[] {
                        user,
                        pass,
                        bsid,
                        wegen});
            return ((leaZeile[])(results[0]));
        }
        
        public void getLeaAsync(string user, string pass, string bsid, string wegen) {
            this.getLeaAsync(user, pass, bsid, wegen, null);
        }
        
        public void getLeaAsync(string user, string pass, string bsid, string wegen, object userState) {
            if ((this.getLeaOperationCompleted == null)) {
                this.getLeaOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLeaOperationCompleted);
            }
            this.InvokeAsync("getLea", new object[] {
                        user,
                        pass,
                        bsid,
                        wegen}, this.getLeaOperationCompleted, userState);
        }
        
        private void OngetLeaOperationCompleted(object arg) {
            if ((this.getLeaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLeaCompleted(this, new getLeaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getSchuldner", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public schuldnerArray getSchuldner(string user, string pass, string bsid, string wegen) {
            object[] results = this.Invoke("getSchuldner", new object[] {
                        user,
                        pass,
                        bsid,
                        wegen});
            return ((schuldnerArray)(results[0]));
        }
        
        public void getSchuldnerAsync(string user, string pass, string bsid, string wegen) {
            this.getSchuldnerAsync(user, pass, bsid, wegen, null);
        }
        
        public void getSchuldnerAsync(string user, string pass, string bsid, string wegen, object userState) {
            if ((this.getSchuldnerOperationCompleted == null)) {
                this.getSchuldnerOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSchuldnerOperationCompleted);
            }
            this.InvokeAsync("getSchuldner", new object[] {
                        user,
                        pass,
                        bsid,
                        wegen}, this.getSchuldnerOperationCompleted, userState);
        }
        
        private void OngetSchuldnerOperationCompleted(object arg) {
            if ((this.getSchuldnerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSchuldnerCompleted(this, new getSchuldnerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getVBDaten", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public vbArray getVBDaten(string user, string pass, string bsid, string wegen) {
            object[] results = this.Invoke("getVBDaten", new object[] {
                        user,
                        pass,
                        bsid,
                        wegen});
            return ((vbArray)(results[0]));
        }
        
        public void getVBDatenAsync(string user, string pass, string bsid, string wegen) {
            this.getVBDatenAsync(user, pass, bsid, wegen, null);
        }
        
        public void getVBDatenAsync(string user, string pass, string bsid, string wegen, object userState) {
            if ((this.getVBDatenOperationCompleted == null)) {
                this.getVBDatenOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetVBDatenOperationCompleted);
            }
            this.InvokeAsync("getVBDaten", new object[] {
                        user,
                        pass,
                        bsid,
                        wegen}, this.getVBDatenOperationCompleted, userState);
        }
        
        private void OngetVBDatenOperationCompleted(object arg) {
            if ((this.getVBDatenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getVBDatenCompleted(this, new getVBDatenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#getLEAdoc", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public leaDoc getLEAdoc(string user, string pass, string file) {
            object[] results = this.Invoke("getLEAdoc", new object[] {
                        user,
                        pass,
                        file});
            return ((leaDoc)(results[0]));
        }
        
        public void getLEAdocAsync(string user, string pass, string file) {
            this.getLEAdocAsync(user, pass, file, null);
        }
        
        public void getLEAdocAsync(string user, string pass, string file, object userState) {
            if ((this.getLEAdocOperationCompleted == null)) {
                this.getLEAdocOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLEAdocOperationCompleted);
            }
            this.InvokeAsync("getLEAdoc", new object[] {
                        user,
                        pass,
                        file}, this.getLEAdocOperationCompleted, userState);
        }
        
        private void OngetLEAdocOperationCompleted(object arg) {
            if ((this.getLEAdocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLEAdocCompleted(this, new getLEAdocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#newOrder", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public auftragArray newOrder(string user, string pass, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] auftrag, int orderId, string rechnung) {
            object[] results = this.Invoke("newOrder", new object[] {
                        user,
                        pass,
                        auftrag,
                        orderId,
                        rechnung});
            return ((auftragArray)(results[0]));
        }
        
        public void newOrderAsync(string user, string pass, byte[] auftrag, int orderId, string rechnung) {
            this.newOrderAsync(user, pass, auftrag, orderId, rechnung, null);
        }
        
        public void newOrderAsync(string user, string pass, byte[] auftrag, int orderId, string rechnung, object userState) {
            if ((this.newOrderOperationCompleted == null)) {
                this.newOrderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnnewOrderOperationCompleted);
            }
            this.InvokeAsync("newOrder", new object[] {
                        user,
                        pass,
                        auftrag,
                        orderId,
                        rechnung}, this.newOrderOperationCompleted, userState);
        }
        
        private void OnnewOrderOperationCompleted(object arg) {
            if ((this.newOrderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.newOrderCompleted(this, new newOrderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:VOPservice#version_statistic", RequestNamespace="urn:VOPservice", ResponseNamespace="urn:VOPservice")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public bool version_statistic(string handle, string version1, string version2, string user, string product) {
            object[] results = this.Invoke("version_statistic", new object[] {
                        handle,
                        version1,
                        version2,
                        user,
                        product});
            return ((bool)(results[0]));
        }
        
        public void version_statisticAsync(string handle, string version1, string version2, string user, string product) {
            this.version_statisticAsync(handle, version1, version2, user, product, null);
        }
        
        public void version_statisticAsync(string handle, string version1, string version2, string user, string product, object userState) {
            if ((this.version_statisticOperationCompleted == null)) {
                this.version_statisticOperationCompleted = new System.Threading.SendOrPostCallback(this.Onversion_statisticOperationCompleted);
            }
            this.InvokeAsync("version_statistic", new object[] {
                        handle,
                        version1,
                        version2,
                        user,
                        product}, this.version_statisticOperationCompleted, userState);
        }
        
        private void Onversion_statisticOperationCompleted(object arg) {
            if ((this.version_statisticCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.version_statisticCompleted(this, new version_statisticCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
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
