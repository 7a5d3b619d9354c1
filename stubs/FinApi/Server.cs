// Loopback stand-in for the finAPI REST service (an outside server): serves the calls of the
// IO.Swagger client stand-in from a JSON data file (users, bank connections, accounts,
// transactions). The password grant checks the user, every API call the bearer token, which
// expires after TokenLifetime seconds (expires_in of the token answer); daily
// balances are worked out from the transactions, an update marks the accounts as fetched now.
// Start: mono IO.Swagger.exe [port] [datafile]  (default 8099, finapi-daten.json)
namespace IO.Swagger.StandIn
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using IO.Swagger.Client;
    using IO.Swagger.Model;
    using Newtonsoft.Json;

    public class FinApiDaten
    {
        public List<Dictionary<string, string>> Users { get; set; } = new List<Dictionary<string, string>>();
        public List<BankConnection> BankConnections { get; set; } = new List<BankConnection>();
        public List<Account> Accounts { get; set; } = new List<Account>();
        public List<Transaction> Transactions { get; set; } = new List<Transaction>();
    }

    public class FinApiServer : IDisposable
    {
        private readonly HttpListener mListener = new HttpListener();
        private readonly FinApiDaten mDaten;
        // issued tokens and when each expires (refresh tokens never)
        private readonly Dictionary<string, DateTime> mTokens = new Dictionary<string, DateTime>();

        /// <summary>Seconds an issued access token stays valid.</summary>
        public int TokenLifetime { get; set; } = 3600;

        public FinApiServer(int port, FinApiDaten daten)
        {
            mDaten = daten;
            mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8099;
            string datei = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "finapi-daten.json");
            var daten = JsonConvert.DeserializeObject<FinApiDaten>(File.ReadAllText(datei), ApiClient.Json);
            using (var server = new FinApiServer(port, daten))
            {
                server.Start();
                Console.WriteLine("finAPI-Stand-in auf http://127.0.0.1:" + port + "/, bis der Prozess beendet wird");
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }

        public void Start()
        {
            mListener.Start();
            mListener.BeginGetContext(OnContext, null);
        }

        public void Dispose()
        {
            mListener.Close();
        }

        private void OnContext(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = mListener.EndGetContext(ar);
                mListener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return;
            }
            int status = 200;
            object antwort;
            try
            {
                lock (mDaten)
                {
                    antwort = Handle(context.Request, context.Response, ref status);
                }
            }
            catch (Exception e)
            {
                status = 400;
                antwort = Fehler("BAD_REQUEST", e.Message);
            }
            byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(antwort, ApiClient.Json));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        private bool Gueltig(string token)
        {
            return mTokens.TryGetValue(token, out DateTime bis) && DateTime.Now < bis;
        }

        private static object Fehler(string code, string message)
        {
            return new { errors = new[] { new { code, message } } };
        }

        private object Handle(HttpListenerRequest request, HttpListenerResponse response, ref int status)
        {
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            string path = request.Url.AbsolutePath;
            if (path == "/oauth/token" && request.HttpMethod == "POST")
            {
                var form = body.Split('&').Select(x => x.Split('=')).ToDictionary(x => x[0], x => x.Length > 1 ? Uri.UnescapeDataString(x[1]) : "");
                bool ok = form.TryGetValue("grant_type", out string grant) && grant == "refresh_token"
                    ? form.TryGetValue("refresh_token", out string refresh) && Gueltig(refresh)
                    : mDaten.Users.Any(u => u["username"] == form["username"] && u["password"] == form["password"]);
                if (!ok)
                {
                    status = 401;
                    return Fehler("BAD_CREDENTIALS", "Benutzer oder Passwort falsch");
                }
                var token = new AccessToken { _AccessToken = Guid.NewGuid().ToString("N"), RefreshToken = Guid.NewGuid().ToString("N"), ExpiresIn = TokenLifetime };
                mTokens.Add(token._AccessToken, DateTime.Now.AddSeconds(TokenLifetime));
                mTokens.Add(token.RefreshToken, DateTime.MaxValue);
                return token;
            }
            string auth = request.Headers["Authorization"] ?? "";
            if (!auth.StartsWith("Bearer ") || !Gueltig(auth.Substring(7)))
            {
                status = 401;
                return Fehler("UNAUTHORIZED", "Kein gültiges Token");
            }
            if (path == "/api/v1/bankConnections")
            {
                return new BankConnectionList { Connections = mDaten.BankConnections };
            }
            if (path == "/api/v1/bankConnections/update" && request.HttpMethod == "POST")
            {
                var param = JsonConvert.DeserializeObject<UpdateBankConnectionParams>(body, ApiClient.Json);
                BankConnection connection = mDaten.BankConnections.Find(x => x.Id == param.BankConnectionId);
                if (connection == null)
                {
                    status = 404;
                    return Fehler("ENTITY_NOT_FOUND", "Bankverbindung unbekannt");
                }
                foreach (Account account in mDaten.Accounts.FindAll(x => x.BankConnectionId == connection.Id))
                {
                    account.LastSuccessfulUpdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                return connection;
            }
            if (path == "/api/v1/accounts/dailyBalances")
            {
                var ids = (request.QueryString["accountIds"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToList();
                DateTime start = DateTime.Parse(request.QueryString["startDate"], CultureInfo.InvariantCulture);
                DateTime end = DateTime.Parse(request.QueryString["endDate"], CultureInfo.InvariantCulture);
                var list = new DailyBalanceList();
                for (DateTime tag = start; tag <= end; tag = tag.AddDays(1))
                {
                    var umsaetze = mDaten.Transactions.FindAll(x => x.AccountId.HasValue && ids.Contains(x.AccountId.Value));
                    list.DailyBalances.Add(new DailyBalance
                    {
                        Date = tag.ToString("yyyy-MM-dd"),
                        Balance = umsaetze.Where(x => DateTime.Parse(x.BankBookingDate, CultureInfo.InvariantCulture) <= tag).Sum(x => x.Amount ?? 0),
                        Transactions = umsaetze.Where(x => DateTime.Parse(x.BankBookingDate, CultureInfo.InvariantCulture).Date == tag.Date).Select(x => x.Id).ToList()
                    });
                }
                return list;
            }
            if (path.StartsWith("/api/v1/accounts/") || path.StartsWith("/api/v1/transactions/"))
            {
                long id = long.Parse(path.Substring(path.LastIndexOf('/') + 1));
                object entity = path.StartsWith("/api/v1/accounts/") ? (object)mDaten.Accounts.Find(x => x.Id == id) : mDaten.Transactions.Find(x => x.Id == id);
                if (entity == null)
                {
                    status = 404;
                    return Fehler("ENTITY_NOT_FOUND", "Eintrag unbekannt");
                }
                return entity;
            }
            status = 404;
            return Fehler("NOT_FOUND", path);
        }
    }
}
