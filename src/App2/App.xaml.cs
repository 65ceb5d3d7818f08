using Xamarin.Forms;
using XF_Login.Pages;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace App2
{
public partial class App : Application
    {

        public App()
        {
            InitializeComponent();

            // A remembered login opens the main page only when the stored value is exactly
            // "success"; any other value, or none, opens the sign-in page.
            if (Application.Current.Properties.ContainsKey("Login"))
            {
                string Loghistory = Application.Current.Properties["Login"].ToString();
                if (Loghistory == "success")
                {
                    Application.Current.MainPage = new MasterDetailPage1();
                }
                else
                {
                    MainPage = new LoginPage();
                }
            }
            else
            {
                MainPage = new LoginPage();
            }
            // Share file is an experimental feature, needs to be opted in
            Xamarin.Essentials.ExperimentalFeatures.Enable("ShareFileRequest_Experimental");

            // One secret per platform, separated by semicolons; starts usage and crash reporting.
            AppCenter.Start("android={Your Android App secret here};" +
                    "uwp={Your UWP App secret here};" +
                    "ios={Your iOS App secret here}",
                    typeof(Analytics), typeof(Crashes));
        }


        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
    }

    protected override void OnResume()
        {
    }

}
}
