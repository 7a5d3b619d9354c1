// Data types and *Completed pairs of the VOPservice proxy (ws/VOPservice.cs) as wsdl.exe /fields
// gives them (rpc/encoded, urn:VOPservice); the types carry the members that the callers read.
namespace RenlaZo.ws {
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class Steuerdatei {
        /// <summary>
        /// Fields are filled from the SOAP reply by member name; a member the reply omits keeps its
        /// default null, so Error and bFile can each be null as well as empty.
        /// </summary>
        public string Error;
        /// <summary>
        /// bFile arrives as a single string; turning it into file content is left to whoever reads
        /// this type.
        /// </summary>
        public string bFile;
    }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class newCustomerArray { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class newSubArray { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class activeCustomerArray { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class emailArr { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class proArray { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class updateArray { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class msgArray { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class zEDocArray {
        /// <summary>
        /// status is kept as text, so a check against a code has to compare strings, for example
        /// "1" rather than the number 1.
        /// </summary>
        public string status;
    }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class allDocArray {
        /// <summary>
        /// This is the same status member as in zEDocArray, but allDocArray is a separate type, so
        /// one result cannot be cast to the other.
        /// </summary>
        public string status;
    }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class musterArt { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class musterDokumente { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class musterDok { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class BlacklistEntry {
        /// <summary>
        /// A bool field defaults to false, so a reply without setBlacklist cannot be told apart
        /// from an explicit false.
        /// </summary>
        public bool setBlacklist;
    }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class auftragArray {
        /// <summary>
        /// auftragArray is the Result type of NewInkasso, NewMahnung, newZahlungserinnerung,
        /// newDruckservice and newOrder, so a member added here appears in all five results.
        /// </summary>
        public string status;
        /// <summary>
        /// statusmsg and ErrorMsg are independent strings; each is null when the reply leaves it
        /// out, whatever status holds.
        /// </summary>
        public string statusmsg;
        public string ErrorMsg;
    }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class newChangeArray {
        /// <summary>
        /// This is the result of addNewChange; it has a status member like auftragArray but is its
        /// own type.
        /// </summary>
        public string status;
    }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class ResponseRechnung {
        /// <summary>
        /// Error, ErrorMsg and synch are filled independently, so any of them can be null in a
        /// reply.
        /// </summary>
        public string Error;
        public string ErrorMsg;
        /// <summary>
        /// synch is text that must be decoded before it can be deserialized into the syncData
        /// classes, whose XmlElement attributes map the repeated getStatus and rechnung elements to
        /// arrays.
        /// </summary>
        public string synch;
    }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class Zeile { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class statarray { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class fktoArray { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class leaZeile { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class schuldnerArray { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class vbArray { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class leaDoc { }
    
    [SoapType(Namespace="urn:VOPservice")]
    public partial class handshakearray {
        /// <summary>
        /// handshakearray exposes only status; it is what handshakeCompletedEventArgs.Result
        /// returns.
        /// </summary>
        public string status;
    }
    
    /// <summary>
    /// This is the completion handler for an asynchronous getPaymentFile call. Read e.Error and
    /// e.Cancelled before e.Result, since Result throws instead of returning when either is set.
    /// </summary>
    public delegate void getPaymentFileCompletedEventHandler(object sender, getPaymentFileCompletedEventArgs e);
    
    public partial class getPaymentFileCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// The reply values are held in order; every Result getter here reads only index 0, the
        /// operation's return value.
        /// </summary>
        private object[] results;
        /// <summary>
        /// The constructor is internal, so only this assembly creates these arguments. The
        /// exception, cancelled and userState values go to AsyncCompletedEventArgs, and the array
        /// is stored by reference, not copied.
        /// </summary>
        internal getPaymentFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// RaiseExceptionIfNecessary throws a TargetInvocationException wrapping Error if the call
        /// failed, or else an InvalidOperationException if it was cancelled. Only after that is
        /// results[0] cast: a null entry gives null, and any other type gives an
        /// InvalidCastException.
        /// </summary>
        public Steuerdatei Result { get { this.RaiseExceptionIfNecessary(); return ((Steuerdatei)(this.results[0])); } }
    }
    
    /// <summary>
    /// registerNewCustomer follows the getPaymentFile pattern (handler delegate, results array,
    /// internal constructor and a checked Result), here typed newCustomerArray.
    /// </summary>
    public delegate void registerNewCustomerCompletedEventHandler(object sender, registerNewCustomerCompletedEventArgs e);
    
    public partial class registerNewCustomerCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal registerNewCustomerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// On a failed or cancelled call this getter throws, so it does not hand back a
        /// newCustomerArray in that case.
        /// </summary>
        public newCustomerArray Result { get { this.RaiseExceptionIfNecessary(); return ((newCustomerArray)(this.results[0])); } }
    }
    
    /// <summary>
    /// The userState handed to the constructor is available to the handler as e.UserState, which
    /// lets one handler tell overlapping addNewSub calls apart.
    /// </summary>
    public delegate void addNewSubCompletedEventHandler(object sender, addNewSubCompletedEventArgs e);
    
    public partial class addNewSubCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal addNewSubCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public newSubArray Result { get { this.RaiseExceptionIfNecessary(); return ((newSubArray)(this.results[0])); } }
    }
    
    public delegate void activateNewCustomerCompletedEventHandler(object sender, activateNewCustomerCompletedEventArgs e);
    
    public partial class activateNewCustomerCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal activateNewCustomerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// The cast target is activeCustomerArray; if results[0] holds another type, this throws an
        /// InvalidCastException rather than returning null.
        /// </summary>
        public activeCustomerArray Result { get { this.RaiseExceptionIfNecessary(); return ((activeCustomerArray)(this.results[0])); } }
    }
    
    public delegate void resendEmailCompletedEventHandler(object sender, resendEmailCompletedEventArgs e);
    
    public partial class resendEmailCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal resendEmailCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// resendEmail's Result is emailArr; reading it more than once repeats the check and the
        /// cast but returns the same object each time.
        /// </summary>
        public emailArr Result { get { this.RaiseExceptionIfNecessary(); return ((emailArr)(this.results[0])); } }
    }
    
    public delegate void checkProVersionCompletedEventHandler(object sender, checkProVersionCompletedEventArgs e);
    
    public partial class checkProVersionCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal checkProVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// The getter runs RaiseExceptionIfNecessary on every access, so after a failure it throws
        /// each time it is read, not only the first time.
        /// </summary>
        public proArray Result { get { this.RaiseExceptionIfNecessary(); return ((proArray)(this.results[0])); } }
    }
    
    public delegate void checkUpdateCompletedEventHandler(object sender, checkUpdateCompletedEventArgs e);
    
    public partial class checkUpdateCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal checkUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// The checkUpdate result is fixed once the constructor has run, since nothing in this
        /// class reassigns results.
        /// </summary>
        public updateArray Result { get { this.RaiseExceptionIfNecessary(); return ((updateArray)(this.results[0])); } }
    }
    
    public delegate void insertMSGCompletedEventHandler(object sender, insertMSGCompletedEventArgs e);
    
    public partial class insertMSGCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal insertMSGCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// insertMSG returns msgArray; the getter hands out the object held in results without
        /// copying it.
        /// </summary>
        public msgArray Result { get { this.RaiseExceptionIfNecessary(); return ((msgArray)(this.results[0])); } }
    }
    
    public delegate void newZEDocCompletedEventHandler(object sender, newZEDocCompletedEventArgs e);
    
    public partial class newZEDocCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal newZEDocCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// After newZEDoc, zEDocArray's status is the value to inspect; a throwing getter means the
        /// call itself failed.
        /// </summary>
        public zEDocArray Result { get { this.RaiseExceptionIfNecessary(); return ((zEDocArray)(this.results[0])); } }
    }
    
    public delegate void newAllDocCompletedEventHandler(object sender, newAllDocCompletedEventArgs e);
    
    public partial class newAllDocCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal newAllDocCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// newAllDoc mirrors newZEDoc but returns allDocArray.
        /// </summary>
        public allDocArray Result { get { this.RaiseExceptionIfNecessary(); return ((allDocArray)(this.results[0])); } }
    }
    
    public delegate void getMusterArtCompletedEventHandler(object sender, getMusterArtCompletedEventArgs e);
    
    public partial class getMusterArtCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal getMusterArtCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// The Result is an array, musterArt[]; a null results[0] casts to null, so test for null
        /// before reading Length or indexing.
        /// </summary>
        public musterArt[] Result { get { this.RaiseExceptionIfNecessary(); return ((musterArt[])(this.results[0])); } }
    }
    
    public delegate void getMusterListCompletedEventHandler(object sender, getMusterListCompletedEventArgs e);
    
    public partial class getMusterListCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal getMusterListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// This is an array result as for getMusterArt, here musterDokumente[].
        /// </summary>
        public musterDokumente[] Result { get { this.RaiseExceptionIfNecessary(); return ((musterDokumente[])(this.results[0])); } }
    }
    
    public delegate void getMusterDokumentCompletedEventHandler(object sender, getMusterDokumentCompletedEventArgs e);
    
    public partial class getMusterDokumentCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal getMusterDokumentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// getMusterDokument returns a single musterDok, not an array, unlike the two list calls
        /// above.
        /// </summary>
        public musterDok Result { get { this.RaiseExceptionIfNecessary(); return ((musterDok)(this.results[0])); } }
    }
    
    public delegate void setBlackListCompletedEventHandler(object sender, setBlackListCompletedEventArgs e);
    
    public partial class setBlackListCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal setBlackListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// setBlackList hands back a BlacklistEntry rather than a plain bool, so the flag is read
        /// from its setBlacklist field.
        /// </summary>
        public BlacklistEntry Result { get { this.RaiseExceptionIfNecessary(); return ((BlacklistEntry)(this.results[0])); } }
    }
    
    public delegate void NewInkassoCompletedEventHandler(object sender, NewInkassoCompletedEventArgs e);
    
    public partial class NewInkassoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal NewInkassoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// Although the result type is shared, each operation keeps its own EventArgs and delegate
        /// type, so a handler for one cannot be attached to another's event.
        /// </summary>
        public auftragArray Result { get { this.RaiseExceptionIfNecessary(); return ((auftragArray)(this.results[0])); } }
    }
    
    public delegate void NewMahnungCompletedEventHandler(object sender, NewMahnungCompletedEventArgs e);
    
    public partial class NewMahnungCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal NewMahnungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// The NewMahnung result is typed auftragArray, like NewInkasso's.
        /// </summary>
        public auftragArray Result { get { this.RaiseExceptionIfNecessary(); return ((auftragArray)(this.results[0])); } }
    }
    
    public delegate void newZahlungserinnerungCompletedEventHandler(object sender, newZahlungserinnerungCompletedEventArgs e);
    
    public partial class newZahlungserinnerungCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal newZahlungserinnerungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// The newZahlungserinnerung result is also auftragArray, so status, statusmsg and ErrorMsg
        /// are checked here too.
        /// </summary>
        public auftragArray Result { get { this.RaiseExceptionIfNecessary(); return ((auftragArray)(this.results[0])); } }
    }
    
    public delegate void addNewChangeCompletedEventHandler(object sender, addNewChangeCompletedEventArgs e);
    
    public partial class addNewChangeCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal addNewChangeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// addNewChange returns newChangeArray, whose only declared field is status.
        /// </summary>
        public newChangeArray Result { get { this.RaiseExceptionIfNecessary(); return ((newChangeArray)(this.results[0])); } }
    }
    
    public delegate void newDruckserviceCompletedEventHandler(object sender, newDruckserviceCompletedEventArgs e);
    
    public partial class newDruckserviceCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal newDruckserviceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// The newDruckservice result is again auftragArray.
        /// </summary>
        public auftragArray Result { get { this.RaiseExceptionIfNecessary(); return ((auftragArray)(this.results[0])); } }
    }
    
    /// <summary>
    /// This is the completion of SynchRechnung, whose ResponseRechnung carries both error text and
    /// the synch payload.
    /// </summary>
    public delegate void SynchRechnungCompletedEventHandler(object sender, SynchRechnungCompletedEventArgs e);
    
    public partial class SynchRechnungCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal SynchRechnungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// Also check Error and ErrorMsg on the returned ResponseRechnung: they are values of a
        /// successful SOAP call and do not make this getter throw.
        /// </summary>
        public ResponseRechnung Result { get { this.RaiseExceptionIfNecessary(); return ((ResponseRechnung)(this.results[0])); } }
    }
    
    public delegate void getStatCompletedEventHandler(object sender, getStatCompletedEventArgs e);
    
    public partial class getStatCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal getStatCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// getStat returns Zeile[]; as with the other array results, a null entry gives a null
        /// array.
        /// </summary>
        public Zeile[] Result { get { this.RaiseExceptionIfNecessary(); return ((Zeile[])(this.results[0])); } }
    }
    
    public delegate void statistikCompletedEventHandler(object sender, statistikCompletedEventArgs e);
    
    public partial class statistikCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal statistikCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// statistik returns a single statarray, unlike getStat's array.
        /// </summary>
        public statarray Result { get { this.RaiseExceptionIfNecessary(); return ((statarray)(this.results[0])); } }
    }
    
    public delegate void getFKTOCompletedEventHandler(object sender, getFKTOCompletedEventArgs e);
    
    public partial class getFKTOCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal getFKTOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// The getFKTO result is typed fktoArray, a single object.
        /// </summary>
        public fktoArray Result { get { this.RaiseExceptionIfNecessary(); return ((fktoArray)(this.results[0])); } }
    }
    
    public delegate void getLeaCompletedEventHandler(object sender, getLeaCompletedEventArgs e);
    
    public partial class getLeaCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal getLeaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// The result is leaZeile[], which needs the same null check as the other arrays before
        /// iterating.
        /// </summary>
        public leaZeile[] Result { get { this.RaiseExceptionIfNecessary(); return ((leaZeile[])(this.results[0])); } }
    }
    
    public delegate void getSchuldnerCompletedEventHandler(object sender, getSchuldnerCompletedEventArgs e);
    
    public partial class getSchuldnerCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal getSchuldnerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// getSchuldner yields a single schuldnerArray object, not a C# array.
        /// </summary>
        public schuldnerArray Result { get { this.RaiseExceptionIfNecessary(); return ((schuldnerArray)(this.results[0])); } }
    }
    
    public delegate void getVBDatenCompletedEventHandler(object sender, getVBDatenCompletedEventArgs e);
    
    public partial class getVBDatenCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal getVBDatenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// getVBDaten returns a single vbArray object, not a C# array.
        /// </summary>
        public vbArray Result { get { this.RaiseExceptionIfNecessary(); return ((vbArray)(this.results[0])); } }
    }
    
    public delegate void getLEAdocCompletedEventHandler(object sender, getLEAdocCompletedEventArgs e);
    
    public partial class getLEAdocCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal getLEAdocCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// getLEAdoc returns one leaDoc object, while getLea returns an array of leaZeile.
        /// </summary>
        public leaDoc Result { get { this.RaiseExceptionIfNecessary(); return ((leaDoc)(this.results[0])); } }
    }
    
    public delegate void newOrderCompletedEventHandler(object sender, newOrderCompletedEventArgs e);
    
    public partial class newOrderCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal newOrderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// newOrder also yields auftragArray, making it the fifth operation that shares that type.
        /// </summary>
        public auftragArray Result { get { this.RaiseExceptionIfNecessary(); return ((auftragArray)(this.results[0])); } }
    }
    
    public delegate void version_statisticCompletedEventHandler(object sender, version_statisticCompletedEventArgs e);
    
    public partial class version_statisticCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal version_statisticCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// Here results[0] is unboxed to bool after the same error and cancel check: a null entry
        /// throws a NullReferenceException, and any other boxed type throws an
        /// InvalidCastException.
        /// </summary>
        public bool Result { get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[0])); } }
    }
    
    public delegate void handshakeCompletedEventHandler(object sender, handshakeCompletedEventArgs e);
    
    public partial class handshakeCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal handshakeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// Like the other getters, this reads results[0] only after RaiseExceptionIfNecessary has
        /// passed.
        /// </summary>
        public handshakearray Result { get { this.RaiseExceptionIfNecessary(); return ((handshakearray)(this.results[0])); } }
    }
}
