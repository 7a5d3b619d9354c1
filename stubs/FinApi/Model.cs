// Stand-in for the finAPI REST client (IO.Swagger, generated outside code): the model types
// PriveRel (049) reads, serialised as camelCase JSON with enums as names.
namespace IO.Swagger.Model
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class AccessToken
    {
        [JsonProperty("access_token")]
        public string _AccessToken { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        /// <summary>Seconds the access token stays valid.</summary>
        [JsonProperty("expires_in")]
        public int? ExpiresIn { get; set; }
    }

    public class AccountInterface
    {
        public enum InterfaceEnum
        {
            FINTSSERVER,
            WEBSCRAPER,
            XS2A
        }

        public InterfaceEnum? Interface { get; set; }
    }

    public class Account
    {
        public long? Id { get; set; }
        public long? BankConnectionId { get; set; }
        public string AccountName { get; set; }
        public string AccountNumber { get; set; }
        public string Iban { get; set; }
        public double? Balance { get; set; }
        public string LastSuccessfulUpdate { get; set; }
        public List<AccountInterface> Interfaces { get; set; } = new List<AccountInterface>();
    }

    public class Bank
    {
        public string Name { get; set; }
    }

    public class BankConnection
    {
        public enum UpdateStatusEnum
        {
            INPROGRESS,
            READY
        }

        public long? Id { get; set; }
        public Bank Bank { get; set; }
        public UpdateStatusEnum? UpdateStatus { get; set; }
        public List<long?> AccountIds { get; set; } = new List<long?>();
    }

    public class BankConnectionList
    {
        public List<BankConnection> Connections { get; set; } = new List<BankConnection>();
    }

    public class UpdateBankConnectionParams
    {
        public enum InterfaceEnum
        {
            FINTSSERVER,
            WEBSCRAPER,
            XS2A
        }

        public UpdateBankConnectionParams()
        {
        }

        /// <summary>
        /// Only the connection and the import flag are used here; the other values are the
        /// bank login details of a real update and stay unset.
        /// </summary>
        public UpdateBankConnectionParams(long? bankConnectionId, string bankingPin, bool? storePin, string redirectUrl, string callbackUrl, bool? importNewAccounts, bool? skipPositions, bool? loadOwnerData, bool? skipBalances, string challengeResponse, string twoStepProcedure, string accountReferences, string consent)
        {
            BankConnectionId = bankConnectionId;
            ImportNewAccounts = importNewAccounts;
        }

        public long? BankConnectionId { get; set; }
        public InterfaceEnum? Interface { get; set; }
        public bool? ImportNewAccounts { get; set; }
    }

    public class PaypalTransactionData
    {
        public double? Fee { get; set; }
        public double? Net { get; set; }
    }

    public class Transaction
    {
        public long? Id { get; set; }
        public long? AccountId { get; set; }
        public double? Amount { get; set; }
        public string BankBookingDate { get; set; }
        public string Purpose { get; set; }
        public string CounterpartName { get; set; }
        public string CounterpartIban { get; set; }
        public string CounterpartBic { get; set; }
        public string CounterpartAccountNumber { get; set; }
        public PaypalTransactionData PaypalData { get; set; }
    }

    public class DailyBalance
    {
        public string Date { get; set; }
        public double? Balance { get; set; }
        public List<long?> Transactions { get; set; } = new List<long?>();
    }

    public class DailyBalanceList
    {
        public List<DailyBalance> DailyBalances { get; set; } = new List<DailyBalance>();
    }
}
