using System;
using System.IO;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneHost = Phone.Phone;

namespace App2.Tests
{
    /// <summary>Opens the app on the phone stand-in, against a fresh server stand-in, and talks to that server.</summary>
    static class Session
    {
        public static string NewDataFile() => Path.Combine(Path.GetTempPath(), "app2-tests-" + Guid.NewGuid() + ".json");

        public static PhoneHost Open(string dataFile = null) => new PhoneHost(dataFile ?? NewDataFile());

        /// <summary>Signs a seeded user in (password: user id + "123") and submits the first role, or the one named.</summary>
        public static PhoneHost SignedIn(string user = "asha", string role = null, string dataFile = null) => SignIn(Open(dataFile), user, role);

        /// <summary>Signs a seeded user in on the sign-in page that the phone shows.</summary>
        public static PhoneHost SignIn(PhoneHost phone, string user, string role = null)
        {
            phone.Run("type userid " + user);
            phone.Run("type password " + user + "123");
            phone.Run("click Login");
            if (role != null)
                phone.Run("pick rolepickeractivevalue " + role);
            phone.Run("click Submit");
            return phone;
        }

        /// <summary>A new data file holding a remembered sign-in of user uid in Acme Traders, as Admin, with the stored "Login" value given.</summary>
        public static string RememberedSignIn(int uid, string login = "success")
        {
            string data = NewDataFile();
            File.WriteAllText(data, "{\"Login\":\"" + login + "\",\"Userid\":" + uid + ",\"CompId\":1,\"CompName\":\"Acme Traders\",\"Name\":\"Asha Rao\",\"RoleId\":1,\"RoleName\":\"Admin\"}");
            return data;
        }

        /// <summary>Runs one input line while the server can't be reached: the app's address points at a closed loopback port.</summary>
        public static string Unreachable(PhoneHost phone, string line)
        {
            string link = BizBillingApp.Utils.ServerPath.Link;
            BizBillingApp.Utils.ServerPath.Link = "http://127.0.0.1:1";
            try { return phone.Run(line); }
            finally { BizBillingApp.Utils.ServerPath.Link = link; }
        }

        public static JObject Post(string endpoint, object body)
        {
            using var client = new HttpClient();
            var response = client.PostAsync(BizBillingApp.Utils.ServerPath.Link + "/api/" + endpoint, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")).GetAwaiter().GetResult();
            return JObject.Parse(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
        }

        /// <summary>Creates a task on the server as user uid and gives back its Tid.</summary>
        public static int CreateTask(int uid, string title, int priority = 1) =>
            (int)Post("Task_API_Create", new { Uid = uid, Companyid = 1, Tsid = 1, Priorityid = priority, Durationindays = 3, Title = title, Description = title + " details" })["Taskmaster"]["Tid"];

        public static void Forward(int tid, int from, int to) => Post("Task_API_Assignto_create", new { Tid = tid, Cuid = from, Fuid = to, Remark = "please" });

        public static JObject ViewTask(int tid, int uid = 1) => Post("Task_API_View", new { Uid = uid, Companyid = tid });
    }
}
