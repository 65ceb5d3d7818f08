// Stand-in for the two Xamarin.Essentials calls the app makes (the served package throws
// NotImplementedInReferenceAssemblyException off the phone). Browser is the phone's browser: it
// fetches the address and prints it with the number of bytes received.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class ExperimentalFeatures
    {
        public static void Enable(string featureName)
        {
        }
    }

    public static class Browser
    {
        public static async Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            using (var client = new HttpClient())
            {
                byte[] body = await client.GetByteArrayAsync(uri);
                Console.Out.WriteLine("Browser: " + uri + " (" + body.Length + " bytes)");
            }
        }
    }
}
