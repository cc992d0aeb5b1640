// Stand-in of the maker's licence server: the web service pwg3service (SOAP 1.1, document/literal
// wrapped, namespace http://www.obnovel.to/) on http://127.0.0.1:<port>/.
// It answers getseed with a fresh random seed and refuses every other operation: auth with the
// not-authorised code, the other int/long operations with the invalid-signature code, unlock with
// the key 0, the byte[] operations with no data. It makes no key and accepts no signature.
// Usage: LicenceServer.exe [port]   (default 8731); tests call Server.Start(port) in-process.
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace LicenceServer
{
    public static class Server
    {
        const string NS = "http://www.obnovel.to/";
        /// <summary>
        /// The not-authorised code of the client (CVelriRix.Error.PWGS_ENOAUTH).
        /// </summary>
        const int NO_AUTH = -2;
        /// <summary>
        /// The invalid-signature code of the client (CVelriRix.Error.PWGS_EINVALIDSIGNATURE).
        /// </summary>
        const int INVALID_SIGNATURE = -4;

        /// <summary>
        /// Starts answering on http://127.0.0.1:port/ on a background thread.
        /// </summary>
        /// <param name="port">The TCP port.</param>
        /// <returns>The listener; Stop() or Close() ends the service.</returns>
        public static HttpListener Start(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread thread = new Thread(() => Serve(listener));
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        public static void Main(string[] args)
        {
            int port = (args.Length > 0) ? int.Parse(args[0]) : 8731;
            Start(port);
            Console.WriteLine("Licence server stand-in on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        private static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;     // stopped
                }
                // SOAPAction: "http://www.obnovel.to/<operation>"
                string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
                string operation = action.Substring(action.LastIndexOf('/') + 1);
                byte[] body = Encoding.UTF8.GetBytes(Envelope(operation, Answer(operation)));
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The result of an operation, null for none (no data).
        /// </summary>
        private static string Answer(string operation)
        {
            switch (operation)
            {
                case "getseed":
                    byte[] seed = new byte[8];
                    using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                        rng.GetBytes(seed);
                    return (BitConverter.ToInt64(seed, 0) & long.MaxValue).ToString();
                case "auth":
                    return NO_AUTH.ToString();
                case "unlock":
                    return "0";
                case "getupdinfo":
                case "getfile":
                case "getList":
                case "getcfg":
                case "getorifile":
                    return null;
                default:
                    return INVALID_SIGNATURE.ToString();
            }
        }

        private static string Envelope(string operation, string result)
        {
            string inner = (result == null) ? "" : "<" + operation + "Result>" + result + "</" + operation + "Result>";
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                   "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                   "<soap:Body><" + operation + "Response xmlns=\"" + NS + "\">" + inner + "</" + operation + "Response></soap:Body></soap:Envelope>";
        }
    }//class Server
}//namespace
