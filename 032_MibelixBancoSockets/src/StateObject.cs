using System.Net;

namespace Mibelix.Banco.Sockets
{
    /// <summary>
    /// State object for reading and sending payload
    /// </summary>
    public class StateObject
    {
        // Web request.
        private HttpWebRequest request = null;
        // Dados a enviar
        private byte[] sendData = null;

        /// <summary>
        /// The request and its post body travel together in this holder, so whoever writes the body
        /// can reach the request that sends it.
        /// </summary>
        public HttpWebRequest HttpWebRequest{ get { return request; }  set { request = value; } }
        public byte[] PostData { get { return sendData; } set { sendData = value; } }

    }
}
