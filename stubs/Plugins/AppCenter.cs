// Stand-in for Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes (not served here):
// the usage and crash reporting service. Start takes the app secret and the services; it sends
// nothing.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
    }
}
