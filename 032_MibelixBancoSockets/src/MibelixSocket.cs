/*
 * Exposes one connection object to COM clients and picks one of three transports from URL, UseSSL
 * and TestServer. The transports are an HTTPS POST of base64-encoded payloads, a plain
 * asynchronous TCP socket, or a TCP socket wrapped in an SslStream. Connect decides the mode and
 * stores it in mCommSend and UseSSL, and Send, Connected and Disconnect branch on those flags
 * afterwards. All results return through events raised from asynchronous callbacks on thread-pool
 * threads: OnReceive and OnReceiveBytes for data, OnSent, OnError, OnInformation for status text,
 * and Progress and Complete for WebClient file downloads. Socket writes and their completions both
 * take mSendLock.
 */
namespace Mibelix.Banco.Sockets
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Net.Security;
    using System.Text;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Authentication;

    ///<summary>
    ///  Objekt zum Aufbau einer Socket-Connection (SSL-Verschlüsselt)
    ///</summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("1ACA76B7-48EB-4613-8E7C-F7789A0C0489")]
    [ComSourceInterfaces(typeof(ISocketHelperEvents))]
    [ProgId("DalvoNix7")]
    public class MibelixSocket : ISocketHelper
    {
        /// <summary>
        /// Connection flag for the HTTPS mode. Connected() returns it only when UseSSL is true; in
        /// socket mode the socket's own state is used instead.
        /// </summary>
        private bool mConnected = false;
        /// <summary>
        /// Set by CancelDownload so that a download ending with an error is reported as Complete
        /// instead of OnError. Download clears it again.
        /// </summary>
        private bool mCancelDL = false;

        /// <summary>
        /// Offset in mReadBuffer where the next read starts. Send and SocketEndReceive reset it to
        /// 0, so each read fills the buffer from the start with up to BUFFERSIZE bytes.
        /// </summary>
        private int mBytesRead = 0;

        /// <summary>
        /// Created by SocketConnect for the plain socket mode; SocketDisconnect returns early while
        /// it is still null.
        /// </summary>
        private Socket mSocket;
        /// <summary>
        /// Wraps mSocket with ownsSocket false, so closing this stream would leave the socket open;
        /// SocketDisconnect closes the socket itself.
        /// </summary>
        private NetworkStream mNetworkStream;
        /// <summary>
        /// Only created in SocketEndConnect when mCommSend is set. Reads and EndWrite go through it
        /// instead of mNetworkStream in that mode.
        /// </summary>
        private SslStream mSslStream;
        /// <summary>
        /// Allocated anew by each SocketConnect and reused by every read. FireOnReceive copies out
        /// of it before raising events because the next read overwrites it.
        /// </summary>
        private byte[] mReadBuffer;

        #region COM-Events

        /// <summary>
        /// Raised when a download finishes normally, or when it ends with an error after
        /// CancelDownload was called.
        /// </summary>
        [ComVisible(false)]
        public delegate void CompleteDel();
        /// <summary>
        /// The DispId values are the dispatch numbers a late-bound COM event sink uses to find each
        /// event, so changing them breaks clients bound to those numbers.
        /// </summary>
        [DispId(0x60020000)]
        public event CompleteDel Complete;

        [ComVisible(false)]
        public delegate void OnConnectDel();
        [DispId(0x60020001)]
        public event OnConnectDel OnConnect;

        [ComVisible(false)]
        public delegate void OnDisconnectDel();
        [DispId(0x60020002)]
        public event OnDisconnectDel OnDisconnect;

        [ComVisible(false)]
        public delegate void OnErrorDel(string description, string source);
        [DispId(0x60020003)]
        public event OnErrorDel OnError;

        [ComVisible(false)]
        public delegate void OnInformationDel(string description);
        [DispId(0x60020004)]
        public event OnInformationDel OnInformation;

        /// <summary>
        /// Receives the data as an uppercase hex string, and length is the number of hex
        /// characters, which is two per byte.
        /// </summary>
        [ComVisible(false)]
        public delegate void OnReceiveDel(string data, int length);
        [DispId(0x60020005)]
        public event OnReceiveDel OnReceive;

        /// <summary>
        /// Receives each sent byte widened to one char; length is the byte count.
        /// </summary>
        [ComVisible(false)]
        public delegate void OnSentDel(string data, int length);
        [DispId(0x60020006)]
        public event OnSentDel OnSent;

        [ComVisible(false)]
        public delegate void ProgressDel(int percent);
        [DispId(0x60020007)]
        public event ProgressDel Progress;

        /// <summary>
        /// The handler gets the policy and chain errors joined with " | " and the certificate
        /// fields joined with "~". It must set accept to true to allow the connection.
        /// </summary>
        [ComVisible(false)]
        public delegate void OnValidateCertificateDel(string errors, 
                                                      string certificate,
                                                      ref bool accept);

        [DispId(0x60020008)]
        public event OnValidateCertificateDel OnValidateCertificate;

        #endregion

        #region COM-Properties

        /// <summary>
        /// May be a host name, an IP address or an https URL. PostDataOverHttp writes a prefixed
        /// form back into it when it does not start with "https".
        /// </summary>
        public string URL { get; set; }

        /// <summary>
        /// Only used in plain socket mode; Connect replaces values outside 1..60000 with 3000.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// True selects the HTTP POST path in Send and the flag-based answer in Connected. Connect
        /// forces it to true in mCommSend mode.
        /// </summary>
        public bool UseSSL { get; set; }

        /// <summary>
        /// Enables the address-prefix match in Connect. It also makes both certificate callbacks
        /// accept a certificate that has policy errors.
        /// </summary>
        public bool TestServer { get; set; }

        /// <summary>
        /// Decided by Connect from URL and TestServer; read by the socket callbacks and by
        /// Disconnect.
        /// </summary>
        private bool mCommSend { get; set; }

        #endregion

        #region COM-Consts

        private const string HTTP_CONTENT_TYPE = "application/octet-stream";
        private const string HTTP_METHOD = "POST";
        /// <summary>
        /// Size of mReadBuffer and the largest number of bytes one read can deliver to OnReceive.
        /// </summary>
        private const int BUFFERSIZE = 4096;

        /// <summary>
        /// Filled by ProxyData. An empty user name makes PostDataOverHttp keep the default Windows
        /// credentials for the proxy.
        /// </summary>
        private string mProxyUser = ""; 
        private string mProxyPwd = "";

        #endregion

        /// <summary>
        /// Receives a copy of the received bytes, raised before the hex-string OnReceive.
        /// </summary>
        [ComVisible(false)]
        public delegate void OnReceiveBytesDel(byte[] data);
        public event OnReceiveBytesDel OnReceiveBytes;

        #region -----------------  Hilfsmethoden SSL Connection  --------------

        /// <summary>
        ///  Downloaden einer Datei von einer WEB/FTP-Site
        /// </summary>
        /// <param name="URL">URL der Datei (Internet-Adresse)</param>
        /// <param name="File">lokale Datei</param>
        public void Download(string URL, string File)
        {
            // Cleared so that a cancel from an earlier download does not turn this download's
            // failure into Complete.
            mCancelDL = false;
            try
            {
                // The OR adds TLS 1.2 to the process-wide protocol set and keeps the protocols
                // already enabled there.
                System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                // This callback is process-wide, so it applies to every ServicePointManager-based
                // request in the process, not only this download.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = CertificateValidationCallback;

                // The WebClient is kept in m_wc so that CancelDownload and the progress handler
                // can call CancelAsync on it.
                using (m_wc = new WebClient())
                {
                    m_wc.DownloadProgressChanged += wc_DownloadProgressChanged;
                    m_wc.DownloadFileCompleted += wc_DownloadFileCompleted;
                    // Returns immediately; progress and the outcome arrive later through the two
                    // handlers attached above.
                    m_wc.DownloadFileAsync(new System.Uri(URL), File);
                }
            }
            catch (Exception ex)
            {
                FireOnError(ex, "Download");
            }
        }

        private WebClient m_wc;

        /// <summary>
        /// Sets the flag before CancelAsync so the completion handler sees it. Any exception, for
        /// example when no download was ever started and m_wc is null, is discarded.
        /// </summary>
        public void CancelDownload()
        {
            try
            {
                mCancelDL = true;
                m_wc.CancelAsync();
            }
            catch { }
        }


        /// <summary>
        /// aufbau einer Verbindung
        /// </summary>
        public void Connect()
        {
            // An exact match on one fixed host name selects mCommSend mode. With TestServer set, a
            // URL starting with one fixed address prefix also selects it. Every other URL clears
            // it, so a prefix match with TestServer false gives mCommSend false.
            if (URL == "server.bankserver.example")
                mCommSend = true;
            else
                if (URL.StartsWith("192.168.74.") && TestServer)
                    mCommSend = true;
                else
                    mCommSend = false;

            // In mCommSend mode no socket is opened here. UseSSL becomes true, so every later Send
            // goes through PostDataOverHttp, and OnConnect fires at once.
            if (mCommSend)
            {
                UseSSL     = true;
                mConnected = true;
                FireOnConnect();
            }
            else
            {
                // HTTPS mode keeps no open connection, because each Send makes its own request.
                // Being connected is only the mConnected flag.
                if (UseSSL)
                {
                    mConnected = true;
                    FireOnConnect();
                }
                else
                {
                    // Port 0 or 65000 both become 3000, while 443 stays as it is.
                    if (Port < 1 || Port > 60000) Port = 3000;
                    Status("Socket-Connect " + URL + ":" + Port.ToString());
                    // Returns before the connection is made; OnConnect comes later from
                    // SocketEndConnect, and failures come through OnError.
                    SocketConnect(URL, Port);
                }
            }
        }

        /// <summary>
        /// beenden der Verbindung
        /// </summary>
        public void Disconnect()
        {
            try
            {
                // Only plain-socket mode and mCommSend mode tear anything down. In UseSSL-only
                // mode this does nothing and mConnected stays true.
                if (!UseSSL || mCommSend)
                {
                    mConnected = false;
                    SocketDisconnect();
                }
            }
            catch (Exception ex)
            {
                FireOnError(ex);
            }
        }

        /// <summary>
        /// The third argument is ignored. The stored values take effect on the next
        /// PostDataOverHttp.
        /// </summary>
        public void ProxyData(string UserName, string Password, string reserve)
        {
            mProxyUser = UserName;
            mProxyPwd  = Password;
        }

        /// <summary>
        /// Taken around BeginWrite in Send and around EndWrite in SocketEndSend.
        /// </summary>
        private readonly object mSendLock = new object();

        ///<summary>
        ///  Senden eines Datenpakets (hexadezimal)
        ///</summary>
        public void Send(string data)
        {
            try
            {
                // Expects two hex digits per byte, so "0A1F" becomes {0x0A, 0x1F}. A trailing odd
                // digit is dropped, so "ABC" gives {0xAB}.
                Send(ConvertFromHex(data));
            }
            catch (Exception ex)
            {
                FireOnError(ex);
            }
        }

        public void Send(byte[] data)
        {
            try
            {
                // Makes the next socket read start at the front of mReadBuffer.
                mBytesRead = 0;

                if (UseSSL)
                {
                    // The answer to this POST arrives later as OnReceive from GetResponseCallback.
                    PostDataOverHttp(data);
                }
                else
                {
                    bool lockTaken = false;
                    try
                    {
                        // The ref lockTaken overload lets the finally block release the monitor
                        // only when it was actually acquired.
                        System.Threading.Monitor.Enter(mSendLock, ref lockTaken);
                        try
                        {
                            // The array is passed as the async state so SocketEndSend can report
                            // it through OnSent after the write completes.
                            mNetworkStream.BeginWrite(data, 0, data.Length, SocketEndSend, data);
                        }
                        catch (Exception ex)
                        {
                            FireOnError(ex, "Send 2");
                            // A failed write start is reported and then the socket connection is
                            // torn down.
                            Disconnect();
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                            System.Threading.Monitor.Exit(mSendLock);
                    }
                }
            }
            catch (Exception ex)
            {
                FireOnError(ex);
            }
        }

        public bool Connected()
        {
            if (UseSSL)
                return mConnected;
            else
                return mSocket != null && mSocket.Connected;
        }

        #endregion

        #region SSL Encrypted Communication

        #region PostDataOverHttp

        /// <summary>
        /// Sends the payload as the body of one asynchronous POST. The body is the base64 text
        /// encoded as UTF-8, so bytes {1,2,3} become "AQID" and ContentLength is 4. The call
        /// returns before anything is sent, and the request continues in GetRequestStreamCallback
        /// and GetResponseCallback.
        /// </summary>
        private void PostDataOverHttp(byte[] data)
        {
            try
            {
                System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                string base64Data = Convert.ToBase64String(data);

                // The prefixed value is stored back into URL, so later calls see it already
                // prefixed.
                if (!URL.StartsWith("https"))
                {
                    URL = @"https:\\" + URL;
                }
                var request = (HttpWebRequest)WebRequest.Create(new Uri(URL));
                // The validation callback is installed on the process-wide ServicePointManager
                // before the request starts, so it governs this request's certificate check.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = CertificateValidationCallback;

                // The proxy first gets the default Windows credentials. When ProxyData supplied a
                // user name, explicit credentials replace them for both the request and the proxy.
                if (request.Proxy != null)
                {
                    System.Uri uri = request.Proxy.GetProxy(new Uri(URL));
                    // Status reports the proxy address the system selected for this URL.
                    Status($" URI:   {uri}");

                    request.UseDefaultCredentials = true;

                    request.Proxy.Credentials = CredentialCache.DefaultCredentials;

                    if (!string.IsNullOrEmpty(mProxyUser))
                    {
                        Status($" UserName: {mProxyUser}");
                        // Only a mask is written to OnInformation for the password.
                        Status(" Password: ***");

                        request.UseDefaultCredentials = false;
                        request.Credentials = new NetworkCredential(mProxyUser, mProxyPwd);
                        request.Proxy.Credentials = new NetworkCredential(mProxyUser, mProxyPwd);

                        // These lines report what the credential object returns for the Basic and
                        // NTLM schemes; only domain and user name are written out.
                        Status($" Cred Dom: {request.Proxy.Credentials.GetCredential(new Uri(URL), "Basic").Domain}");
                        Status($" Cred Nam: {request.Proxy.Credentials.GetCredential(new Uri(URL), "Basic").UserName}");
                        Status($" NTLM Pwd: {request.Proxy.Credentials.GetCredential(new Uri(URL), "NTLM").UserName}");
                    }
                }
                byte[] postData = Encoding.UTF8.GetBytes(base64Data);
                request.Method      = HTTP_METHOD;
                request.ContentType = HTTP_CONTENT_TYPE;
                request.ContentLength = postData.Length;

                // The state object carries the request and the encoded body to
                // GetRequestStreamCallback, which then passes it on to GetResponseCallback.
                request.BeginGetRequestStream(GetRequestStreamCallback, new StateObject { HttpWebRequest = request, PostData = postData });
            }
            catch (Exception ex)
            {
                FireOnError(ex, "PostDataOverHttp");
                Disconnect();
            }
        }

        #endregion

        #region SendCommData

        /// <summary>
        /// Posts the bytes unencoded through the same callback chain, with the default network
        /// credentials on the proxy.
        /// </summary>
        private void SendCommData(byte[] data)
        {
            try
            {
                if (!URL.StartsWith("https"))
                {
                    URL = @"https:\\" + URL;
                }
                WebRequest request = WebRequest.Create(new Uri(URL));

                if (request.Proxy != null) request.Proxy.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;

                request.BeginGetRequestStream(GetRequestStreamCallback, new StateObject { HttpWebRequest = (HttpWebRequest)request, PostData = data });
            }
            catch (Exception ex)
            {
                FireOnError(ex);
                Disconnect();
            }
        }



        #endregion

        #region Download-Status

        /// <summary>
        /// Forwards download progress. If no Progress handler is attached, or the handler throws,
        /// the download is canceled.
        /// </summary>
        private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (Progress != null)
            {
                try
                {
                    Progress(e.ProgressPercentage);
                }
                catch (Exception)
                {
                    m_wc.CancelAsync();
                }
            }
            else
                m_wc.CancelAsync();
        }

        /// <summary>
        /// Chooses the event for a finished download. An error after CancelDownload gives Complete,
        /// any other error gives OnError, and success gives Complete. Exceptions from the handlers
        /// themselves are reported through OnError.
        /// </summary>
        private void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    if (mCancelDL)
                    {
                        if (Complete != null) Complete();
                    }
                    else
                    {
                        FireOnError(e.Error);
                    }
                }
                else
                {
                    if (Complete != null) Complete();
                }
            }
            catch (Exception ex)
            {
                FireOnError(ex);
            }
        }



        #endregion

        /// <summary>
        ///  Connect aufgerufen
        /// </summary>
        private void FireOnConnect()
        {
            // Raised from Connect in HTTPS and mCommSend modes, and from SocketEndConnect after a
            // socket connect succeeds.
            if (OnConnect != null) OnConnect();
        }

        private void FireOnDisconnect()
        {
            // Raised by SocketDisconnect outside mCommSend mode.
            if (OnDisconnect != null) OnDisconnect();
        }


        /// <summary>
        /// Copies the first length bytes so handlers keep valid data while the next read reuses
        /// mReadBuffer. Bytes {0x01, 0xAB, 0xFF} are raised as {0x01, 0xAB, 0xFF} on OnReceiveBytes
        /// and as "01ABFF" with length 6 on OnReceive. When no handler is attached, nothing is
        /// copied.
        /// </summary>
        private void FireOnReceive(byte[] buffer, int length)
        {
            if (OnReceive != null || OnReceiveBytes != null)
            {
                byte[] bytes = new byte[length];
                Array.Copy(buffer, bytes, length);

                if (OnReceiveBytes != null) OnReceiveBytes(bytes);
                if (OnReceive      != null) OnReceive(ConvertToHex(bytes), length * 2);
            }
        }

        /// <summary>
        /// Each byte becomes the char with the same code (0-255). For the HTTP path the handler
        /// therefore sees the base64 text that was posted, and for sockets it sees the raw bytes.
        /// </summary>
        protected void FireOnSent(byte[] buffer, int length)
        {
            if (OnSent != null)
            {
                var builder = new StringBuilder(length);

                for (int i = 0; i < length; i++)
                {
                    builder.Append((char)buffer[i]);
                }
                OnSent(builder.ToString(), length);
            }
        }

        /// <summary>
        /// Exceptions thrown by the handler are discarded, so reporting an error never throws into
        /// the catch blocks that call this. This overload uses the exception's own Source.
        /// </summary>
        protected void FireOnError(Exception ex)
        {
            try
            {
                if (OnError != null) OnError(ex.Message, ex.Source);
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Same as above, but the caller supplies the source label. A null ex also ends in the
        /// empty catch instead of reaching the handler.
        /// </summary>
        protected void FireOnError(Exception ex, string Source)
        {
            try
            {
                if (OnError != null) OnError(ex.Message, Source);
            }
            catch (Exception)
            {
            }
        }

        #region HTTP-Methoden

        /// <summary>
        /// Second step of a POST. It writes the whole body, closes the request stream, raises
        /// OnSent with the body, and then starts waiting for the response with the same state. A
        /// WebException gets a German source label chosen from its status. A protocol error is
        /// tagged as a proxy error only when the message contains "(407", the proxy-authentication
        /// status.
        /// </summary>
        private void GetRequestStreamCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                var state = asynchronousResult.AsyncState as StateObject;

                HttpWebRequest request = state.HttpWebRequest;
                Stream requestStream = request.EndGetRequestStream(asynchronousResult);
                byte[] postData = state.PostData;
                requestStream.Write(postData, 0, postData.Length);
                requestStream.Close();
                FireOnSent(postData, postData.Length);

                request.BeginGetResponse(GetResponseCallback, state);
            }
            catch (WebException ex)
            {
                string Source = "GetRequestStreamCallback";
                if (ex.Status == WebExceptionStatus.TrustFailure)
                {
                    Source = "Zertifikat ungültig";
                }
                else
                    if (ex.Status == WebExceptionStatus.NameResolutionFailure)
                    {
                        Source = "URL ungültig";
                    }
                    else
                        if (ex.Status == WebExceptionStatus.ProtocolError)
                        {
                            if (ex.Message.Contains("(407"))
                                Source = "Proxy-Fehler";
                        }
                FireOnError(ex, Source);
                Disconnect();
            }
            catch (Exception ex)
            {
                FireOnError(ex, "GetRequestStreamCallback");
                Disconnect();
            }
        }



        /// <summary>
        /// Final step of a POST. A WebException from EndGetResponse is reported, its response is
        /// closed if there is one, and the method returns without calling Disconnect. On success
        /// the whole body is read as text, base64-decoded and raised through FireOnReceive. Text
        /// that is not valid base64 throws FormatException, which the outer catch reports before
        /// calling Disconnect.
        /// </summary>
        private void GetResponseCallback(IAsyncResult asynchronousResult)
        {
            try
            {

                var state = asynchronousResult.AsyncState as StateObject;
                HttpWebRequest request = state.HttpWebRequest;
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.EndGetResponse(asynchronousResult);
                }
                catch (WebException ex)
                {
                    // An authentication failure inside the WebException is reported first with its
                    // own message. The checks below still run afterwards.
                    if ((ex.InnerException != null) && ((ex.InnerException) is 
                                                                System.Security.Authentication.AuthenticationException))
                    {
                        FireOnError(ex.InnerException, "HTTPS Exception");
                    }

                    if (ex.Response == null)
                    {
                        FireOnError(ex, "Respons = null");
                    }
                    else
                    {
                        HttpWebResponse webResponse = ex.Response as HttpWebResponse;
                        // Only a response whose status is other than 200 OK gets the extra "URL"
                        // error.
                        if ((webResponse != null) && (webResponse.StatusCode != HttpStatusCode.OK))
                                 FireOnError(ex, "URL");
                        ex.Response.Close();
                    }
                    return;
                }

                var receiveStream = response.GetResponseStream();
                var reader = new StreamReader(receiveStream);

                string base64Data = reader.ReadToEnd();
                receiveStream.Close();
                reader.Close();
                response.Close();


                byte[] byteArray = Convert.FromBase64String(base64Data);
                FireOnReceive(byteArray, byteArray.Length);
            }
            catch(Exception ex)
            {
                FireOnError(ex);
                Disconnect();
            }
        }

        /// <summary>
        /// Public because it is assigned to
        /// ServicePointManager.ServerCertificateValidationCallback. A certificate without policy
        /// errors is accepted at once. Otherwise the errors are logged through OnInformation, then
        /// TestServer accepts, and if not, an OnValidateCertificate handler decides through its ref
        /// argument. With no handler, or when anything throws, the result is false, so the
        /// connection is refused.
        /// </summary>
        public bool CertificateValidationCallback(Object sender,
                                                  X509Certificate certificate,
                                                  X509Chain chain, 
                                                  SslPolicyErrors sslPolicyErrors)
        {
            try
            {
                bool RetV = false;

                if (sslPolicyErrors == SslPolicyErrors.None) return true;

                Status("PolicyError: " + sslPolicyErrors.ToString());

                for (int i = 0; i < chain.ChainStatus.Length; i++)
                {
                    Status("Chain-Status " + i.ToString() + " :" + chain.ChainStatus[i].Status.ToString());
                }

                if (RetV == false)
                {
                    if (TestServer) return true;
                    if (OnValidateCertificate != null)
                    {
                        // Format is Subject~Issuer~effective date~expiry date~hash, with the dates
                        // in the certificate's own string form.
                        string subject = certificate.Subject + "~" + certificate.Issuer + "~" +
                                            certificate.GetEffectiveDateString() + "~" +
                                            certificate.GetExpirationDateString() + "~" +
                                            certificate.GetCertHashString();

                        bool Accept = false;
                        string Fehler = sslPolicyErrors.ToString();
                        for (int i = 0; i < chain.ChainStatus.Length; i++)
                        {
                            // Fehler grows on each pass, so every Status call reports the policy
                            // error followed by all chain states seen so far.
                            Status(Fehler += " | " + chain.ChainStatus[i].Status.ToString());
                        }

                        OnValidateCertificate(Fehler, subject, ref Accept);
                        return Accept;
                    }
                }
                return RetV;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// All diagnostic text goes through OnInformation, and nothing is logged when no handler is
        /// attached.
        /// </summary>
        private void Status(string Text)
        {
            if (OnInformation != null) OnInformation(Text);
        }

        #region Socket (non-SSL) Methods

        /// <summary>
        /// Prepares the plain socket connection: a fresh read buffer, an address, and a socket of
        /// the matching family. The connect itself finishes in SocketEndConnect, and errors up to
        /// BeginConnect are reported as "SocketConnect".
        /// </summary>
        private void SocketConnect(string address, int port)
        {
            mReadBuffer = null;
            mReadBuffer = new byte[BUFFERSIZE];

            try
            {
                Status("SocketConnect " + address + ":" + port.ToString());

                IPAddress ip;                       // IP-Adresse für Socket

                if (!IPAddress.TryParse(address, out ip))
                {
                    IPHostEntry host = Dns.GetHostEntry(address);
                    // A host name resolves to the first entry of AddressList, which may be IPv4 or
                    // IPv6; the socket family below follows it.
                    ip = host.AddressList[0];
                }

                IPEndPoint endpointAddress = new IPEndPoint(ip, port);
                if (Socket.OSSupportsIPv6 && endpointAddress.AddressFamily == AddressFamily.InterNetworkV6)
                    mSocket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                else
                    mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                mSocket.BeginConnect(endpointAddress, SocketEndConnect, null);
            }
            catch (Exception ex)
            {
                FireOnError(ex, "SocketConnect");
            }

        }

        // Asynchroner Aufruf beim Connect
        private void SocketEndConnect(IAsyncResult ar)
        {
            // Step names the stage reached, so an error's source tells which stage failed.
            string Step = "Start";
            try
            {
                mSocket.EndConnect(ar);
                Step = "NW Stream";
                mNetworkStream = new NetworkStream(mSocket, false);

                if (mCommSend)
                {
                    Step = "CommSend";
                    mSslStream = new System.Net.Security.SslStream(mNetworkStream, false, ValidateServerCertificate, null);
                    try
                    {
                        // Uses mCommProtocol with no client certificates and without a revocation
                        // check. The server certificate is judged by ValidateServerCertificate.
                        mSslStream.AuthenticateAsClient(URL, new X509CertificateCollection(), mCommProtocol, false);
                    }
                    catch (Exception ex)
                    {
                        FireOnError(ex, "SocketEndConnect AuthenticateAsClient");
                        // A null InnerException is absorbed by FireOnError's catch.
                        FireOnError(ex.InnerException, "InnerException ");
                        // After a failed handshake, neither OnConnect nor the read loop is
                        // started.
                        return;
                    }
                }
                Step = "FireOnConnect";
                FireOnConnect();

                Step = "Receive";
                // Starts the receive loop, which re-arms itself in SocketEndReceive while the
                // connection lasts.
                SocketReceive();
            }
            catch (Exception ex)
            {
                FireOnError(ex, "SocketEndConnect " + Step);
            }
        }

        /// <summary>
        /// Does nothing when no socket was created. Shutdown and Close errors are ignored, and
        /// OnDisconnect still fires afterwards unless mCommSend is set.
        /// </summary>
        private void SocketDisconnect()
        {
            if (mSocket == null)
            {
                return;
            }
            try
            {
                Status("SocketDisConnect");
                mSocket.Shutdown(SocketShutdown.Both);
                mSocket.Close();
                mConnected = false;
            }
            catch
            {
            }

            if (!mCommSend) FireOnDisconnect();
        }

        /// <summary>
        /// Finishes a write on the stream that matches the mode and raises OnSent with the array
        /// passed as state. Failures are reported and tear the connection down.
        /// </summary>
        private void SocketEndSend(IAsyncResult ar)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(mSendLock, ref lockTaken);
                try
                {
                    if (mCommSend)
                    {
                        mSslStream.EndWrite(ar);
                    }
                    else
                        mNetworkStream.EndWrite(ar);

                    byte[] data = ar.AsyncState as byte[];
                    FireOnSent(data, data.Length);
                }
                catch (Exception ex)
                {
                    FireOnError(ex);
                    Disconnect();
                }
            }
            finally
            {
                if (lockTaken)
                    System.Threading.Monitor.Exit(mSendLock);
            }
        }

        /// <summary>
        /// Starts one asynchronous read into mReadBuffer from mBytesRead up to BUFFERSIZE. In plain
        /// mode, an unreadable stream is only reported as status, and no read is started.
        /// </summary>
        private void SocketReceive()
        {
            try
            {
                if (mCommSend)
                {
                    if (mSslStream.CanRead)
                    {
                        mSslStream.BeginRead(mReadBuffer, mBytesRead, BUFFERSIZE - mBytesRead, SocketEndReceive, null);
                    }
                }
                else
                    if (mNetworkStream.CanRead)
                    {
                        mNetworkStream.BeginRead(mReadBuffer, mBytesRead, BUFFERSIZE - mBytesRead, SocketEndReceive, null);
                    }
                    else
                    {
                        Status("CanRead = false");
                    }
            }
            catch (Exception ex)
            {
                FireOnError(ex, "SocketReceive");
                Disconnect();
            }
        }

        /// <summary>
        /// A read of 0 bytes means the peer closed the connection, which leads to Disconnect.
        /// Otherwise the bytes are raised and the next read is started while Connected() is true.
        /// An ObjectDisposedException, raised when the stream is closed while a read is pending,
        /// ends the loop silently.
        /// </summary>
        private void SocketEndReceive(IAsyncResult ar)
        {
            try
            {
                int read = 0;

                if (mCommSend)
                    read = mSslStream.EndRead(ar);
                else
                    read = mNetworkStream.EndRead(ar);

                if (read == 0)
                {
                    Disconnect();
                    return;
                }
                FireOnReceive(mReadBuffer, read);

                if (Connected())
                {
                    mBytesRead = 0;
                    SocketReceive();
                    return;
                }
            }
            catch (System.ObjectDisposedException )
            {
            }
            catch (Exception ex)
            {
                FireOnError(ex);
                Disconnect();
            }
        }


        private void CommConnect(string address, int port)
        {
            try
            {
                Status("CommConnect " + address + ":" + port.ToString());

                IPAddress ip;                       // IP-Adresse für Socket

                if (!IPAddress.TryParse(address, out ip))
                {
                    IPHostEntry host = Dns.GetHostEntry(address);
                    ip = host.AddressList[0];
                }

                IPEndPoint endpointAddress = new IPEndPoint(ip, port);
                if (Socket.OSSupportsIPv6 && endpointAddress.AddressFamily == AddressFamily.InterNetworkV6)
                    mSocket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                else
                    mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                mSocket.BeginConnect(endpointAddress, SocketEndConnect, null);


                var client = new TcpClient(address, port);
                var sslStream = new System.Net.Security.SslStream(
                                   client.GetStream(), false,
                                   ValidateServerCertificate, null);
                sslStream.AuthenticateAsClient(address.ToString());

                var messsage = System.Text.Encoding.UTF8.GetBytes("Hello from the client.");
                sslStream.Write(messsage);
                sslStream.Flush();
                client.Close();
                Console.WriteLine("Client closed.");
            }
            catch (Exception ex)
            {
                FireOnError(ex, "Comm Connect");
            }
        }

        /// <summary>
        /// Certificate check for the SslStream handshake in SocketEndConnect. It accepts a
        /// certificate without policy errors, or any certificate when TestServer is set, and asks
        /// no event handler.
        /// </summary>
        private bool ValidateServerCertificate(Object sender,
                                                  X509Certificate certificate,
                                                  X509Chain chain,
                                                  SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None) return true;
            if (TestServer) return true;

            return false;
        }
        #endregion

        #region Protected Methodes
        /// <summary>
        /// Parses two characters at a time as one hex byte. Any non-hex pair raises OnError and
        /// returns null.
        /// </summary>
        private byte[] ConvertFromHex(string sHex)
        {
            try
            {
                byte[] ret = new byte[sHex.Length / 2];
                int nSrcPos = 0;

                for (int i = 0; i < sHex.Length / 2; i++)
                {
                    ret[i] = byte.Parse(sHex.Substring(nSrcPos, 2), System.Globalization.NumberStyles.HexNumber);
                    nSrcPos += 2;
                }
                return ret;
            }
            catch (Exception ex)
            {
                FireOnError(ex, "SocketNet.ConvertFromHex");
                return null;
            }
        }

        /// <summary>
        /// BitConverter gives "01-AB-FF" and removing the dashes leaves "01ABFF". Each call also
        /// sends a timestamped status line to OnInformation.
        /// </summary>
        private string ConvertToHex(byte[] ba)
        {
            try
            {
                Status("ConvertToHex: " + DateTime.Now.ToString());
                string hex = BitConverter.ToString(ba);
                return hex.Replace("-", "");
            }
            catch (Exception ex)
            {
                FireOnError(ex, "SocketNet.ConvertToHex");
                return null;
            }
        }

        /// <summary>
        ///  Mapping für die Comm-Data-Funktion
        /// </summary>

        private  SslProtocols mCommProtocol = SslProtocols.Tls; 

        #endregion
    }
}
