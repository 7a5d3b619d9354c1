/*
 * Checks that the web service answers. A status other than OK comes back as isError with that
 * status as message; an exception comes back as isError with its message and is also logged.
 */
using System;
using RenlaZo.ws;

namespace RenlaZo
{
    internal class soap
    {
        public static db dbconn = new db();

        public static errorClass handshake()
        {
            var err = new errorClass();
            err.isError = false;
            try
            {
                var ws = new VOPservice();
                var arr = new handshakearray();
                 arr = ws.handshake();
                if (arr.status != "OK")
                {
                    err.isError = true;
                    err.errMsg = arr.status;
                }
            }
            catch (Exception x)
            {
                err.isError = true;
                err.errMsg = x.Message;
                dbconn.logExceptions(x, false, "Handshake", "0");
            }
            return err;
        }
    }
}
