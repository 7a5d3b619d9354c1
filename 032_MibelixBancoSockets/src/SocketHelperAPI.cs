using System;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.IO;

namespace Mibelix.Banco.Sockets
{
    /// <summary>
    /// This is a dispatch-only interface, so COM clients bind members by the DispId values below.
    /// Changing a DispId or the Guid breaks callers that were already compiled against them.
    /// </summary>
    [ComVisible(true),
    Guid("CAF1F567-F39C-4F5C-84E7-33E7AA784591"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISocketHelper
    {
        /// <summary>
        /// Returns or sets the URL to connect to
        /// </summary>
        [DispId(1610743808)]
        string URL { get; set; }

        /// <summary>
        /// Returns or set the port number to connect to
        /// </summary>
        [DispId(1610743810)]
        Int32 Port { get; set; }

        /// <summary>
        /// Returns or sets a value indicating if the connection should be made using
        /// a SSL connection
        /// </summary>
        [DispId(1610743812)]
        bool UseSSL { get; set; }

        /// <summary>
        /// Download a file
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="File"></param>
        [DispId(1610743814)]
        void Download(string URL, string File);

        /// <summary>
        /// Connect to remote host
        /// </summary>
        [DispId(1610743815)]
        void Connect();

        /// <summary>
        /// Disconnect
        /// </summary>
        [DispId(1610743816)]
        void Disconnect();

        /// <summary>
        /// Send data
        /// </summary>
        /// <param name="data">Data to send</param>
        [DispId(1610743817)]
        void Send(string data);

        /// <returns>Returns whether the component is connected or not</returns>
        [DispId(1610743818)]
        bool Connected();

        /// <summary>
        /// This stops a transfer that Download started. Its DispId follows the dense run used
        /// above.
        /// </summary>
        [DispId(1610743819)]
        void CancelDownload();

        /// <summary>
        /// The DispIds skip by two after each property, leaving room for the set accessor's number,
        /// so DispId 1610743821 is taken by this setter.
        /// </summary>
        [DispId(1610743820)]
        bool TestServer { get; set; }

        /// <summary>
        /// This passes proxy credentials as plain strings over COM.
        /// </summary>
        [DispId(1610743822)]
        void ProxyData(string UserName,
                        string pwd,
                        string reserve);
    }

    /// <summary>
    /// Late-bound clients receive events through this dispatch interface. They look the events up
    /// by name, so renaming a method here stops its handler from being called.
    /// </summary>
    [ComVisible(true),
   Guid("07B4F358-A79E-49A4-BD2D-99C4C6BF4DA7"),
   InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISocketHelperEvents
    {
        /// <summary>
        /// Notifies the download complete (Download)
        /// </summary>
        void Complete();

        /// <summary>
        /// Notifies established connection
        /// </summary>
        void OnConnect();

        /// <summary>
        /// Notifies the user that we got disconnected from remote host
        /// </summary>
        void OnDisconnect();

        /// <summary>
        /// Notifies an error to the upper layers
        /// </summary>
        /// <param name="description">description</param>
        /// <param name="source">source</param>
        void OnError(string description,
                     string source);

        /// <summary>
        /// This gives the host an informational message that is not an error, alongside OnError.
        /// </summary>
        void OnInformation(string description);

        /// <summary>
        /// Notifies that we have received data from external host
        /// </summary>
        /// <param name="data">data</param>
        /// <param name="length">length</param>
        void OnReceive(string data,
                       int length);

        /// <summary>
        /// Notifies that data have been sent without problems
        /// </summary>
        /// <param name="data">data</param>
        /// <param name="length">length</param>
        void OnSent(string data,
                    int length);

        /// <summary>
        /// Notifies the progress of the download (Download)
        /// </summary>
        /// <param name="percent">percent</param>
        void Progress(int percent);

        /// <summary>
        /// Notifies that the remote server certificate is invalid
        /// </summary>
        /// <param name="errors">errors</param>
        /// <param name="certificate">certificate</param>
        /// <param name="accept">accept</param>
        void OnValidateCertificate(string errors,
                                    string certificate,
                                    ref bool accept);
    }
}
