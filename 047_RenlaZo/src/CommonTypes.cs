namespace RenlaZo
{
    /// <summary>The database access under the short name most parts use.</summary>
    public class db : DatabaseAccess
    {
    }

    public class errorClass
    {
        public bool isError;
        public string errMsg = "";
    }

    /// <summary>Result of DatabaseAccess.workerRunning.</summary>
    public class workerData
    {
        public bool isRunning;
        public string runningOn;
    }

    /// <summary>Data of one invoice row of a proposal list.</summary>
    public class lvItemData
    {
        public string kRechnung;
        public string zahlartName;
    }

    public enum orderType
    {
        Mahnservice,
        Inkasso
    }
}
