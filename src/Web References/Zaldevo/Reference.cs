// Web reference to the lottery's MobilServiceWcf SOAP service, in the form wsdl.exe gives a proxy
// (/namespace:LanvaNo.Zaldevo /appsettingurlkey:LanvaNo.Zaldevo.MobilServiceWcf): only the
// operations and members that the app calls or reads.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace LanvaNo.Zaldevo {

    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [WebServiceBinding(Name="BasicHttpBinding_IMobilServiceWcf", Namespace="http://tempuri.org/")]
    public partial class MobilServiceWcf : SoapHttpClientProtocol {

        const string Ns = "http://tempuri.org/";

        public MobilServiceWcf() {
            // Each instance picks its endpoint once, here. Url is a public property of the base
            // class, so a caller can still point one instance at another address before calling
            // any operation.
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["LanvaNo.Zaldevo.MobilServiceWcf"];
            // Only a missing key (null) falls back to the built-in address below. Any value that
            // is present becomes the Url as it stands.
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "https://mobil.lottery-portal.example/MobilServiceWcf.svc";
            }
        }

        /// <summary>
        /// Raised once for each TPS_DL_Prihlasenie3Async call, when the reply, a fault or a
        /// transport error arrives. Every operation below repeats this set of parts: a blocking
        /// method, an Async starter, and a private callback that turns the base class's
        /// InvokeCompletedEventArgs into the typed event.
        /// </summary>
        public event TPS_DL_Prihlasenie3CompletedEventHandler TPS_DL_Prihlasenie3Completed;

        /// <summary>
        /// The first attribute argument is sent as the SOAPAction header. In the default wrapped
        /// style the body carries an element named after the operation, qualified with Ns, holding
        /// one child per parameter.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/IMobilServiceWcf/TPS_DL_Prihlasenie3", RequestNamespace=Ns, ResponseNamespace=Ns)]
        public PrihlasenieResult TPS_DL_Prihlasenie3(PrihlasenieRequest request) {
            // Blocks the calling thread until the reply arrives. A SOAP fault surfaces as a
            // SoapException and a network failure as a WebException, so nothing is returned in
            // those cases. The array must list the arguments in the method's parameter order,
            // because the base class matches entries to parameters by position.
            object[] results = this.Invoke("TPS_DL_Prihlasenie3", new object[] {request});
            // Element 0 of the reply array is the return value. It is null when the response
            // carries no result element, so callers should check it before reading ErrorResult or
            // MessageResult.
            return ((PrihlasenieResult)(results[0]));
        }

        /// <summary>
        /// Returns at once. The outcome reaches only subscribers of TPS_DL_Prihlasenie3Completed,
        /// and the user state passed along is null, so UserState in the event args is always null
        /// for these calls.
        /// </summary>
        public void TPS_DL_Prihlasenie3Async(PrihlasenieRequest request) {
            this.InvokeAsync("TPS_DL_Prihlasenie3", new object[] {request}, this.OnTPS_DL_Prihlasenie3OperationCompleted, null);
        }

        /// <summary>
        /// The base class calls this when the asynchronous call ends. The call is posted through
        /// the synchronization context that was current when InvokeAsync was called.
        /// </summary>
        private void OnTPS_DL_Prihlasenie3OperationCompleted(object arg) {
            // With no subscriber the outcome, including any error, is dropped without notice.
            if ((this.TPS_DL_Prihlasenie3Completed != null)) {
                // The base class hands over an InvokeCompletedEventArgs typed as object, and this
                // cast is what exposes Results, Error, Cancelled and UserState.
                var a = (InvokeCompletedEventArgs)arg;
                // Results is passed on unread. It is only cast when a handler reads Result, after
                // the error check there.
                this.TPS_DL_Prihlasenie3Completed(this, new TPS_DL_Prihlasenie3CompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }
        }

        /// <summary>
        /// Same pattern as TPS_DL_Prihlasenie3Completed. Each event in this class is raised only
        /// for calls started through its own Async method.
        /// </summary>
        public event TPS_DL_RegistrujHracaCompletedEventHandler TPS_DL_RegistrujHracaCompleted;

        /// <summary>
        /// Unlike TPS_DL_Prihlasenie3, the values travel as three separate parameters rather than
        /// inside a request object. The reply is a bare ServiceResult.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/IMobilServiceWcf/TPS_DL_RegistrujHraca", RequestNamespace=Ns, ResponseNamespace=Ns)]
        public ServiceResult TPS_DL_RegistrujHraca(string email, string heslo, string telefon) {
            object[] results = this.Invoke("TPS_DL_RegistrujHraca", new object[] {email, heslo, telefon});
            return ((ServiceResult)(results[0]));
        }

        public void TPS_DL_RegistrujHracaAsync(string email, string heslo, string telefon) {
            this.InvokeAsync("TPS_DL_RegistrujHraca", new object[] {email, heslo, telefon}, this.OnTPS_DL_RegistrujHracaOperationCompleted, null);
        }

        private void OnTPS_DL_RegistrujHracaOperationCompleted(object arg) {
            if ((this.TPS_DL_RegistrujHracaCompleted != null)) {
                var a = (InvokeCompletedEventArgs)arg;
                this.TPS_DL_RegistrujHracaCompleted(this, new TPS_DL_RegistrujHracaCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }
        }

        public event TPS_DL_OverTiketCompletedEventHandler TPS_DL_OverTiketCompleted;

        /// <summary>
        /// Same shape as TPS_DL_RegistrujHraca, with idStavky as the third element in place of
        /// telefon.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/IMobilServiceWcf/TPS_DL_OverTiket", RequestNamespace=Ns, ResponseNamespace=Ns)]
        public ServiceResult TPS_DL_OverTiket(string email, string heslo, string idStavky) {
            object[] results = this.Invoke("TPS_DL_OverTiket", new object[] {email, heslo, idStavky});
            return ((ServiceResult)(results[0]));
        }

        public void TPS_DL_OverTiketAsync(string email, string heslo, string idStavky) {
            this.InvokeAsync("TPS_DL_OverTiket", new object[] {email, heslo, idStavky}, this.OnTPS_DL_OverTiketOperationCompleted, null);
        }

        private void OnTPS_DL_OverTiketOperationCompleted(object arg) {
            if ((this.TPS_DL_OverTiketCompleted != null)) {
                var a = (InvokeCompletedEventArgs)arg;
                this.TPS_DL_OverTiketCompleted(this, new TPS_DL_OverTiketCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }
        }

        public event TPS_DL_RegistrujDoklad2CompletedEventHandler TPS_DL_RegistrujDoklad2Completed;

        /// <summary>
        /// datumPredaja and suma are value types that the operation treats as optional. Each is
        /// followed by a Specified flag that is never sent itself and, when false, makes the
        /// serializer leave out the value before it. Passing suma 12.5m with sumaSpecified false
        /// therefore sends no suma element at all.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/IMobilServiceWcf/TPS_DL_RegistrujDoklad2", RequestNamespace=Ns, ResponseNamespace=Ns)]
        public ServiceResult TPS_DL_RegistrujDoklad2(string email, string heslo, string dkp, DateTime datumPredaja, [XmlIgnore] bool datumPredajaSpecified, decimal suma, [XmlIgnore] bool sumaSpecified) {
            // The flags must stay in the array at their parameter positions even though they are
            // not serialised. The base class maps array entries to parameters by index, so
            // dropping one would shift suma onto the wrong parameter.
            object[] results = this.Invoke("TPS_DL_RegistrujDoklad2", new object[] {email, heslo, dkp, datumPredaja, datumPredajaSpecified, suma, sumaSpecified});
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// This method carries no XmlIgnore markers. InvokeAsync looks the operation up by name and
        /// serialises by the synchronous method's parameter list, so the same omission rules apply
        /// here.
        /// </summary>
        public void TPS_DL_RegistrujDoklad2Async(string email, string heslo, string dkp, DateTime datumPredaja, bool datumPredajaSpecified, decimal suma, bool sumaSpecified) {
            this.InvokeAsync("TPS_DL_RegistrujDoklad2", new object[] {email, heslo, dkp, datumPredaja, datumPredajaSpecified, suma, sumaSpecified}, this.OnTPS_DL_RegistrujDoklad2OperationCompleted, null);
        }

        private void OnTPS_DL_RegistrujDoklad2OperationCompleted(object arg) {
            if ((this.TPS_DL_RegistrujDoklad2Completed != null)) {
                var a = (InvokeCompletedEventArgs)arg;
                this.TPS_DL_RegistrujDoklad2Completed(this, new TPS_DL_RegistrujDoklad2CompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }
        }

        public event TPS_DL_ZoznamTicketovCompletedEventHandler TPS_DL_ZoznamTicketovCompleted;

        /// <summary>
        /// typ is an enum sent as the text of its member name. When typSpecified is false, no typ
        /// element is sent and only the request object goes.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/IMobilServiceWcf/TPS_DL_ZoznamTicketov", RequestNamespace=Ns, ResponseNamespace=Ns)]
        public ZoznamTicketovResult TPS_DL_ZoznamTicketov(HistorickyZoznamTicketovRequest request, TypPrehladuNBLEnum typ, [XmlIgnore] bool typSpecified) {
            object[] results = this.Invoke("TPS_DL_ZoznamTicketov", new object[] {request, typ, typSpecified});
            return ((ZoznamTicketovResult)(results[0]));
        }

        public void TPS_DL_ZoznamTicketovAsync(HistorickyZoznamTicketovRequest request, TypPrehladuNBLEnum typ, bool typSpecified) {
            this.InvokeAsync("TPS_DL_ZoznamTicketov", new object[] {request, typ, typSpecified}, this.OnTPS_DL_ZoznamTicketovOperationCompleted, null);
        }

        private void OnTPS_DL_ZoznamTicketovOperationCompleted(object arg) {
            if ((this.TPS_DL_ZoznamTicketovCompleted != null)) {
                var a = (InvokeCompletedEventArgs)arg;
                this.TPS_DL_ZoznamTicketovCompleted(this, new TPS_DL_ZoznamTicketovCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }
        }

        public event TPS_DL_HistorickyZoznamTicketov2CompletedEventHandler TPS_DL_HistorickyZoznamTicketov2Completed;

        /// <summary>
        /// Takes the same request type as TPS_DL_ZoznamTicketov but has no typ parameter. It
        /// returns the same result type, so one handler's code can read both replies.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/IMobilServiceWcf/TPS_DL_HistorickyZoznamTicketov2", RequestNamespace=Ns, ResponseNamespace=Ns)]
        public ZoznamTicketovResult TPS_DL_HistorickyZoznamTicketov2(HistorickyZoznamTicketovRequest request) {
            object[] results = this.Invoke("TPS_DL_HistorickyZoznamTicketov2", new object[] {request});
            return ((ZoznamTicketovResult)(results[0]));
        }

        public void TPS_DL_HistorickyZoznamTicketov2Async(HistorickyZoznamTicketovRequest request) {
            this.InvokeAsync("TPS_DL_HistorickyZoznamTicketov2", new object[] {request}, this.OnTPS_DL_HistorickyZoznamTicketov2OperationCompleted, null);
        }

        private void OnTPS_DL_HistorickyZoznamTicketov2OperationCompleted(object arg) {
            if ((this.TPS_DL_HistorickyZoznamTicketov2Completed != null)) {
                var a = (InvokeCompletedEventArgs)arg;
                this.TPS_DL_HistorickyZoznamTicketov2Completed(this, new TPS_DL_HistorickyZoznamTicketov2CompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }
        }

        public event TPS_DL_PoslatPotvrdzovaciMailPreStavkuCompletedEventHandler TPS_DL_PoslatPotvrdzovaciMailPreStavkuCompleted;

        /// <summary>
        /// idStavky is the third element and version the fourth. TPS_DL_Storno below has exactly
        /// the same parameter list, so only the operation name tells the two calls apart.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/IMobilServiceWcf/TPS_DL_PoslatPotvrdzovaciMailPreStavku", RequestNamespace=Ns, ResponseNamespace=Ns)]
        public ServiceResult TPS_DL_PoslatPotvrdzovaciMailPreStavku(string email, string heslo, string idStavky, string version) {
            object[] results = this.Invoke("TPS_DL_PoslatPotvrdzovaciMailPreStavku", new object[] {email, heslo, idStavky, version});
            return ((ServiceResult)(results[0]));
        }

        public void TPS_DL_PoslatPotvrdzovaciMailPreStavkuAsync(string email, string heslo, string idStavky, string version) {
            this.InvokeAsync("TPS_DL_PoslatPotvrdzovaciMailPreStavku", new object[] {email, heslo, idStavky, version}, this.OnTPS_DL_PoslatPotvrdzovaciMailPreStavkuOperationCompleted, null);
        }

        private void OnTPS_DL_PoslatPotvrdzovaciMailPreStavkuOperationCompleted(object arg) {
            if ((this.TPS_DL_PoslatPotvrdzovaciMailPreStavkuCompleted != null)) {
                var a = (InvokeCompletedEventArgs)arg;
                this.TPS_DL_PoslatPotvrdzovaciMailPreStavkuCompleted(this, new TPS_DL_PoslatPotvrdzovaciMailPreStavkuCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }
        }

        public event TPS_DL_StornoCompletedEventHandler TPS_DL_StornoCompleted;

        [SoapDocumentMethod("http://tempuri.org/IMobilServiceWcf/TPS_DL_Storno", RequestNamespace=Ns, ResponseNamespace=Ns)]
        public ServiceResult TPS_DL_Storno(string email, string heslo, string idStavky, string version) {
            object[] results = this.Invoke("TPS_DL_Storno", new object[] {email, heslo, idStavky, version});
            return ((ServiceResult)(results[0]));
        }

        public void TPS_DL_StornoAsync(string email, string heslo, string idStavky, string version) {
            this.InvokeAsync("TPS_DL_Storno", new object[] {email, heslo, idStavky, version}, this.OnTPS_DL_StornoOperationCompleted, null);
        }

        private void OnTPS_DL_StornoOperationCompleted(object arg) {
            if ((this.TPS_DL_StornoCompleted != null)) {
                var a = (InvokeCompletedEventArgs)arg;
                this.TPS_DL_StornoCompleted(this, new TPS_DL_StornoCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }
        }

        public event TPS_DL_ZoznamVyhernychTicketov2CompletedEventHandler TPS_DL_ZoznamVyhernychTicketov2Completed;

        /// <summary>
        /// The request object holds only Email, Heslo and Version. The reply lists
        /// DokladInfoVyhraAdvanced items rather than DokladInfoAdvanced.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/IMobilServiceWcf/TPS_DL_ZoznamVyhernychTicketov2", RequestNamespace=Ns, ResponseNamespace=Ns)]
        public ZoznamVyhernychTicketovResult TPS_DL_ZoznamVyhernychTicketov2(ZoznamVyhernychTicketovRequest request) {
            object[] results = this.Invoke("TPS_DL_ZoznamVyhernychTicketov2", new object[] {request});
            return ((ZoznamVyhernychTicketovResult)(results[0]));
        }

        public void TPS_DL_ZoznamVyhernychTicketov2Async(ZoznamVyhernychTicketovRequest request) {
            this.InvokeAsync("TPS_DL_ZoznamVyhernychTicketov2", new object[] {request}, this.OnTPS_DL_ZoznamVyhernychTicketov2OperationCompleted, null);
        }

        private void OnTPS_DL_ZoznamVyhernychTicketov2OperationCompleted(object arg) {
            if ((this.TPS_DL_ZoznamVyhernychTicketov2Completed != null)) {
                var a = (InvokeCompletedEventArgs)arg;
                this.TPS_DL_ZoznamVyhernychTicketov2Completed(this, new TPS_DL_ZoznamVyhernychTicketov2CompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }
        }

        public event TPS_DL_VyplatenieVyhryCompletedEventHandler TPS_DL_VyplatenieVyhryCompleted;

        /// <summary>
        /// Seven strings are sent in the listed order. Because all of them are strings, the
        /// compiler cannot catch a swap of cardSequence, cardTid or poznamka at a call site.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/IMobilServiceWcf/TPS_DL_VyplatenieVyhry", RequestNamespace=Ns, ResponseNamespace=Ns)]
        public ServiceResult TPS_DL_VyplatenieVyhry(string email, string heslo, string idStavky, string cardSequence, string cardTid, string poznamka, string version) {
            object[] results = this.Invoke("TPS_DL_VyplatenieVyhry", new object[] {email, heslo, idStavky, cardSequence, cardTid, poznamka, version});
            return ((ServiceResult)(results[0]));
        }

        public void TPS_DL_VyplatenieVyhryAsync(string email, string heslo, string idStavky, string cardSequence, string cardTid, string poznamka, string version) {
            this.InvokeAsync("TPS_DL_VyplatenieVyhry", new object[] {email, heslo, idStavky, cardSequence, cardTid, poznamka, version}, this.OnTPS_DL_VyplatenieVyhryOperationCompleted, null);
        }

        private void OnTPS_DL_VyplatenieVyhryOperationCompleted(object arg) {
            if ((this.TPS_DL_VyplatenieVyhryCompleted != null)) {
                var a = (InvokeCompletedEventArgs)arg;
                this.TPS_DL_VyplatenieVyhryCompleted(this, new TPS_DL_VyplatenieVyhryCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }
        }

        public event TPS_DL_SendEmailCompletedEventHandler TPS_DL_SendEmailCompleted;

        /// <summary>
        /// Returns nothing directly: the reply's boolean and its Specified flag come back through
        /// the two out parameters. When the flag is false the response had no result element, and
        /// the first value is simply false by default. A false result is therefore only meaningful
        /// when the flag is true.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/IMobilServiceWcf/TPS_DL_SendEmail", RequestNamespace=Ns, ResponseNamespace=Ns)]
        public void TPS_DL_SendEmail(string email, string body, string replyTo, out bool TPS_DL_SendEmailResult, [XmlIgnore] out bool TPS_DL_SendEmailResultSpecified) {
            // Invoke returns the out values in declaration order, so element 0 is the result and
            // element 1 its flag.
            object[] results = this.Invoke("TPS_DL_SendEmail", new object[] {email, body, replyTo});
            TPS_DL_SendEmailResult = ((bool)(results[0]));
            TPS_DL_SendEmailResultSpecified = ((bool)(results[1]));
        }

        /// <summary>
        /// The asynchronous form has no out parameters. The same two values are read from
        /// TPS_DL_SendEmailCompletedEventArgs instead.
        /// </summary>
        public void TPS_DL_SendEmailAsync(string email, string body, string replyTo) {
            this.InvokeAsync("TPS_DL_SendEmail", new object[] {email, body, replyTo}, this.OnTPS_DL_SendEmailOperationCompleted, null);
        }

        /// <summary>
        /// Forwards Results holding both out values. The args class reads them by index.
        /// </summary>
        private void OnTPS_DL_SendEmailOperationCompleted(object arg) {
            if ((this.TPS_DL_SendEmailCompleted != null)) {
                var a = (InvokeCompletedEventArgs)arg;
                this.TPS_DL_SendEmailCompleted(this, new TPS_DL_SendEmailCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }
        }

        public event TPS_DL_JackpotInfoCompletedEventHandler TPS_DL_JackpotInfoCompleted;

        /// <summary>
        /// Needs only version, with no email or heslo. The reply holds two JackpotDraw values.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/IMobilServiceWcf/TPS_DL_JackpotInfo", RequestNamespace=Ns, ResponseNamespace=Ns)]
        public JackpotInfoResult TPS_DL_JackpotInfo(string version) {
            object[] results = this.Invoke("TPS_DL_JackpotInfo", new object[] {version});
            return ((JackpotInfoResult)(results[0]));
        }

        public void TPS_DL_JackpotInfoAsync(string version) {
            this.InvokeAsync("TPS_DL_JackpotInfo", new object[] {version}, this.OnTPS_DL_JackpotInfoOperationCompleted, null);
        }

        private void OnTPS_DL_JackpotInfoOperationCompleted(object arg) {
            if ((this.TPS_DL_JackpotInfoCompleted != null)) {
                var a = (InvokeCompletedEventArgs)arg;
                this.TPS_DL_JackpotInfoCompleted(this, new TPS_DL_JackpotInfoCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }
        }
    }

    [XmlType(Namespace="http://tempuri.org/")]
    public partial class PrihlasenieRequest {
        /// <summary>
        /// Sent as the single request element of TPS_DL_Prihlasenie3. All three properties are
        /// strings, and the XmlSerializer leaves out any that is null.
        /// </summary>
        public string Email { get; set; }
        public string Heslo { get; set; }
        public string Version { get; set; }
    }

    [XmlType(Namespace="http://tempuri.org/")]
    public partial class HistorickyZoznamTicketovRequest {
        /// <summary>
        /// Also the request type of TPS_DL_ZoznamTicketov, so the same object can be passed to
        /// either list operation.
        /// </summary>
        public string Email { get; set; }
        public string Heslo { get; set; }
        /// <summary>
        /// Page and Count are sent only when their Specified flags are true. Setting Page = 2 while
        /// PageSpecified stays false sends no Page element, so each flag must be set together with
        /// its value.
        /// </summary>
        public int Page { get; set; }
        [XmlIgnore()]
        public bool PageSpecified { get; set; }
        public int Count { get; set; }
        [XmlIgnore()]
        public bool CountSpecified { get; set; }
        public string Version { get; set; }
    }

    [XmlType(Namespace="http://tempuri.org/")]
    public partial class ZoznamVyhernychTicketovRequest {
        public string Email { get; set; }
        public string Heslo { get; set; }
        public string Version { get; set; }
    }

    /// <summary>The plain answer of most operations.</summary>
    [XmlType(Namespace="http://tempuri.org/")]
    public partial class ServiceResult {
        /// <summary>
        /// isError and isSuccess are separate elements. Nothing here keeps them opposite, so
        /// callers must decide which one they test.
        /// </summary>
        public bool isError { get; set; }
        public bool isSuccess { get; set; }
        public string Message { get; set; }
    }

    [XmlType(Namespace="http://tempuri.org/")]
    public partial class PrihlasenieResult {
        /// <summary>
        /// Either part is null when the reply leaves its element out.
        /// </summary>
        public ServiceResult ErrorResult { get; set; }
        public MessageInfo MessageResult { get; set; }
    }

    [XmlType(Namespace="http://tempuri.org/")]
    public partial class MessageInfo {
        public string Title { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Deserialised by member name. A value from the server that is not listed in MsgType makes
        /// the XmlSerializer throw, and the whole reply then fails to read.
        /// </summary>
        public MsgType Type { get; set; }
    }

    /// <summary>
    /// The member names are the XML text, so renaming Message or UpdateNeeded changes what is sent
    /// and what is accepted.
    /// </summary>
    [XmlType(Namespace="http://tempuri.org/")]
    public enum MsgType {
        Message,
        UpdateNeeded,
    }

    /// <summary>
    /// Sent as Aktualne, Neaktualne or Archiv by member name. The enum is only used for the typ
    /// argument of TPS_DL_ZoznamTicketov.
    /// </summary>
    [XmlType(Namespace="http://tempuri.org/")]
    public enum TypPrehladuNBLEnum {
        Aktualne,
        Neaktualne,
        Archiv,
    }

    [XmlType(Namespace="http://tempuri.org/")]
    public partial class ZoznamTicketovResult {
        /// <summary>
        /// Count is its own element and is not computed from TicketList, so nothing here makes it
        /// equal the array's length.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Null when the reply has no TicketList element, and an empty array when the element is
        /// present but has no items.
        /// </summary>
        public DokladInfoAdvanced[] TicketList { get; set; }
    }

    [XmlType(Namespace="http://tempuri.org/")]
    public partial class DokladInfoAdvanced {
        public string DKP { get; set; }
        public string IDStavky { get; set; }
        /// <summary>
        /// DPredaj and DRegistracie are plain DateTime, so a missing element leaves
        /// DateTime.MinValue. Only the two DZrebovania dates can be null.
        /// </summary>
        public DateTime DPredaj { get; set; }
        public DateTime DRegistracie { get; set; }
        /// <summary>
        /// IsNullable sends a null value as an empty element marked xsi:nil. It also lets a nil
        /// element in the reply come back as null.
        /// </summary>
        [XmlElement(IsNullable=true)]
        public DateTime? DZrebovania { get; set; }
        [XmlElement(IsNullable=true)]
        public DateTime? DZrebovania2Sanca { get; set; }
        public decimal Suma { get; set; }
        public bool Storno { get; set; }
        public string LabelText { get; set; }
    }

    [XmlType(Namespace="http://tempuri.org/")]
    public partial class ZoznamVyhernychTicketovResult {
        /// <summary>
        /// Same rule as ZoznamTicketovResult.TicketList: null when absent, empty when present but
        /// without items.
        /// </summary>
        public DokladInfoVyhraAdvanced[] TicketList { get; set; }
    }

    [XmlType(Namespace="http://tempuri.org/")]
    public partial class DokladInfoVyhraAdvanced {
        public string DKP { get; set; }
        public string IDStavky { get; set; }
        public DateTime DPredaj { get; set; }
        public DateTime DRegistracie { get; set; }
        public decimal Suma { get; set; }
        /// <summary>
        /// UcetSpecified tells a received false Ucet apart from a missing element, which also
        /// leaves Ucet false.
        /// </summary>
        public bool Ucet { get; set; }
        [XmlIgnore()]
        public bool UcetSpecified { get; set; }
        public string LabelText { get; set; }
        public string PrizeText { get; set; }
    }

    [XmlType(Namespace="http://tempuri.org/")]
    public partial class JackpotInfoResult {
        /// <summary>
        /// Either draw is null when its element is missing, so check it before reading DrawValue.
        /// </summary>
        public JackpotDraw ActualJackpot { get; set; }
        public JackpotDraw PreviousJackpot { get; set; }
    }

    [XmlType(Namespace="http://tempuri.org/")]
    public partial class JackpotDraw {
        public decimal DrawValue { get; set; }
    }

    /// <summary>
    /// Handlers receive the proxy as sender, so one handler can serve several proxy instances.
    /// </summary>
    public delegate void TPS_DL_Prihlasenie3CompletedEventHandler(object sender, TPS_DL_Prihlasenie3CompletedEventArgs e);

    public partial class TPS_DL_Prihlasenie3CompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Holds the array exactly as the base class delivered it. After an error or a cancellation
        /// it need not hold a usable value, which is why Result checks first.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Internal, so only the proxy's completion callbacks create these args.
        /// </summary>
        internal TPS_DL_Prihlasenie3CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public PrihlasenieResult Result {
            // RaiseExceptionIfNecessary throws InvalidOperationException when the call was
            // cancelled, and a TargetInvocationException wrapping Error when it failed. Reading
            // Result in a handler that has not checked e.Error therefore turns a failed call into
            // an exception on the handler's thread. Every CompletedEventArgs class in this file
            // follows the same rule.
            get { this.RaiseExceptionIfNecessary(); return ((PrihlasenieResult)(this.results[0])); }
        }
    }

    public delegate void TPS_DL_RegistrujHracaCompletedEventHandler(object sender, TPS_DL_RegistrujHracaCompletedEventArgs e);

    public partial class TPS_DL_RegistrujHracaCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal TPS_DL_RegistrujHracaCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServiceResult Result {
            get { this.RaiseExceptionIfNecessary(); return ((ServiceResult)(this.results[0])); }
        }
    }

    public delegate void TPS_DL_OverTiketCompletedEventHandler(object sender, TPS_DL_OverTiketCompletedEventArgs e);

    public partial class TPS_DL_OverTiketCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal TPS_DL_OverTiketCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServiceResult Result {
            get { this.RaiseExceptionIfNecessary(); return ((ServiceResult)(this.results[0])); }
        }
    }

    public delegate void TPS_DL_RegistrujDoklad2CompletedEventHandler(object sender, TPS_DL_RegistrujDoklad2CompletedEventArgs e);

    public partial class TPS_DL_RegistrujDoklad2CompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal TPS_DL_RegistrujDoklad2CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServiceResult Result {
            get { this.RaiseExceptionIfNecessary(); return ((ServiceResult)(this.results[0])); }
        }
    }

    public delegate void TPS_DL_ZoznamTicketovCompletedEventHandler(object sender, TPS_DL_ZoznamTicketovCompletedEventArgs e);

    public partial class TPS_DL_ZoznamTicketovCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal TPS_DL_ZoznamTicketovCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ZoznamTicketovResult Result {
            // The same result type as TPS_DL_HistorickyZoznamTicketov2CompletedEventArgs.Result,
            // read from the same index.
            get { this.RaiseExceptionIfNecessary(); return ((ZoznamTicketovResult)(this.results[0])); }
        }
    }

    public delegate void TPS_DL_HistorickyZoznamTicketov2CompletedEventHandler(object sender, TPS_DL_HistorickyZoznamTicketov2CompletedEventArgs e);

    public partial class TPS_DL_HistorickyZoznamTicketov2CompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal TPS_DL_HistorickyZoznamTicketov2CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ZoznamTicketovResult Result {
            get { this.RaiseExceptionIfNecessary(); return ((ZoznamTicketovResult)(this.results[0])); }
        }
    }

    public delegate void TPS_DL_PoslatPotvrdzovaciMailPreStavkuCompletedEventHandler(object sender, TPS_DL_PoslatPotvrdzovaciMailPreStavkuCompletedEventArgs e);

    public partial class TPS_DL_PoslatPotvrdzovaciMailPreStavkuCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal TPS_DL_PoslatPotvrdzovaciMailPreStavkuCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServiceResult Result {
            get { this.RaiseExceptionIfNecessary(); return ((ServiceResult)(this.results[0])); }
        }
    }

    public delegate void TPS_DL_StornoCompletedEventHandler(object sender, TPS_DL_StornoCompletedEventArgs e);

    public partial class TPS_DL_StornoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal TPS_DL_StornoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServiceResult Result {
            get { this.RaiseExceptionIfNecessary(); return ((ServiceResult)(this.results[0])); }
        }
    }

    public delegate void TPS_DL_ZoznamVyhernychTicketov2CompletedEventHandler(object sender, TPS_DL_ZoznamVyhernychTicketov2CompletedEventArgs e);

    public partial class TPS_DL_ZoznamVyhernychTicketov2CompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal TPS_DL_ZoznamVyhernychTicketov2CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ZoznamVyhernychTicketovResult Result {
            get { this.RaiseExceptionIfNecessary(); return ((ZoznamVyhernychTicketovResult)(this.results[0])); }
        }
    }

    public delegate void TPS_DL_VyplatenieVyhryCompletedEventHandler(object sender, TPS_DL_VyplatenieVyhryCompletedEventArgs e);

    public partial class TPS_DL_VyplatenieVyhryCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal TPS_DL_VyplatenieVyhryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServiceResult Result {
            get { this.RaiseExceptionIfNecessary(); return ((ServiceResult)(this.results[0])); }
        }
    }

    public delegate void TPS_DL_SendEmailCompletedEventHandler(object sender, TPS_DL_SendEmailCompletedEventArgs e);

    public partial class TPS_DL_SendEmailCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal TPS_DL_SendEmailCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Both getters apply the error check and then read the same indices as the blocking
        /// TPS_DL_SendEmail: 0 for the result, 1 for its flag.
        /// </summary>
        public bool TPS_DL_SendEmailResult {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }

        /// <summary>
        /// Read this before trusting a false TPS_DL_SendEmailResult. False here means the reply had
        /// no result element.
        /// </summary>
        public bool TPS_DL_SendEmailResultSpecified {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public delegate void TPS_DL_JackpotInfoCompletedEventHandler(object sender, TPS_DL_JackpotInfoCompletedEventArgs e);

    public partial class TPS_DL_JackpotInfoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal TPS_DL_JackpotInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public JackpotInfoResult Result {
            get { this.RaiseExceptionIfNecessary(); return ((JackpotInfoResult)(this.results[0])); }
        }
    }
}
