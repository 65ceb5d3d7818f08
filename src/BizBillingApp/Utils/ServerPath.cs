namespace BizBillingApp.Utils
{
    /// <summary>
    /// The server's base address; every request is sent to Link + "/api/...".
    /// </summary>
    public class ServerPath
    {
        public static string Link = "http://tasks.example";
    }
}
