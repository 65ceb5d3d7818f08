/*
 * Handles the login button. It checks that both fields are filled, posts the credentials as JSON
 * to the server's login endpoint, and reads the reply. On success it stores the first returned
 * user's id, company and name in Application.Current.Properties, then replaces the main page with
 * a RolePage for that user. Every failure shows an alert and leaves the page as it is.
 */
using System;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using BizBillingApp.Model;
using BizBillingApp.JsonModel;
using BizBillingApp.Utils;

namespace XF_Login.Pages
{
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }

        async void OnLogin(object sender, EventArgs e)
        {
            Resultvalidation result = Validation.requiredvalidation(userid.Text);
            // Checks stop at the first empty field and focus it, so the password is checked only
            // after the user id passes.
            if (result.flag == false)
            {
                await DisplayAlert("Alert", result.message, "OK");
                userid.Focus();
                return;
            }
            result = Validation.requiredvalidation(password.Text);
            if (result.flag == false)
            {
                await DisplayAlert("Alert", result.message, "OK");
                password.Focus();
                return;
            }
            // Without a network no request is made and nothing is stored.
            if (NetworkCheck.IsInternet())
            {
                try
                {
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(new Loginuser { Ssoid = userid.Text, Password = password.Text });
                    HttpClient client = new HttpClient();
                    var response = await client.PostAsync(ServerPath.Link + "/api/Login_API", new StringContent(json, Encoding.UTF8, "application/json"));
                    var jsonres = await response.Content.ReadAsStringAsync();
                    // The HTTP status is not checked; the outcome rests only on the response field
                    // of the body. An exception from the request, the deserializing or the
                    // userlogin[0] lookups, as with an empty list, ends in the generic server
                    // error alert below.
                    GetLoginMaster login = Newtonsoft.Json.JsonConvert.DeserializeObject<GetLoginMaster>(jsonres);
                    if (login.response == "success")
                    {
                        // All five properties are set before MainPage changes, so the RolePage
                        // built below can already read them.
                        Application.Current.Properties["Login"] = "success";
                        Application.Current.Properties["Userid"] = login.userlogin[0].Uid;
                        Application.Current.Properties["CompId"] = login.userlogin[0].Companyid;
                        Application.Current.Properties["CompName"] = login.userlogin[0].Companyname;
                        Application.Current.Properties["Name"] = login.userlogin[0].Name;
                        Application.Current.MainPage = new RolePage(login.userlogin[0].Uid);
                    }
                    else
                    {
                        await DisplayAlert("Alert", login.message, "OK");
                    }
                }
                catch
                {
                    await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
                }
            }
            else
            {
                await DisplayAlert("JSONParsing", "No network is available.", "Ok");
            }
        }
    }
}
