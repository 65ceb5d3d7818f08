using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Newtonsoft.Json;

using BizBilling.Web.Models;
using BizBillingApp.Model;
using BizBillingApp.JsonModel;
using System.Timers;
using Xamarin.Essentials;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace XF_Login.Pages
{
    public partial class RolePage : ContentPage
    {
        int role_id;
        string role_name;

        List<int> roleIdList = new List<int>();
        List<string> roleNameList = new List<string>();
        /// <summary>
        /// The list fetch is started here without being awaited, so the page can appear with an
        /// empty picker before the roles arrive; Submit refuses until a role is chosen.
        /// </summary>
        public RolePage(int userId)
        {
            InitializeComponent();
            GetRoleList(userId);
        }
        public async void GetRoleList(int userId)
        {
            if (NetworkCheck.IsInternet())
            {


                var loginuser = new Loginuser
                {
                    Uid = userId
                };
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(loginuser);

                try
                {
                    HttpClient client = new HttpClient();

                    var response = await client.PostAsync(BizBillingApp.Utils.ServerPath.Link + "/api/Login_Role_API",
                                                    new StringContent(json, Encoding.UTF8, "application/json"));


                    var jsonres = await response.Content.ReadAsStringAsync();
                    getUserloginrole Loginrolelist = Newtonsoft.Json.JsonConvert.DeserializeObject<getUserloginrole>(jsonres);


                    roleIdList = new List<int>();
                    roleNameList = new List<string>();
                    roleIdList.Clear();
                    roleNameList.Clear();
                    // A response without a userloginrole array leaves the list null, and Count then
                    // throws into the catch below. Every user role is copied in the order the service
                    // returned it.
                    for (int i = 0; i < Loginrolelist.userloginrole.Count; i++)
                    {

                        roleIdList.Add(Loginrolelist.userloginrole[i].Lrid);
                        roleNameList.Add(Loginrolelist.userloginrole[i].rolename);


                    }


                    rolepickeractivevalue.ItemsSource = roleNameList;
                    if (roleNameList.Count > 0)
                    {
                        // Setting index 0 raises SelectedIndexChanged, which sets role_id and
                        // role_name. Without it, Submit would refuse until a role is picked.
                        rolepickeractivevalue.SelectedIndex = 0;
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
        void RolePickeractivevalue_SelectedIndexChanged(object sender, EventArgs e)
        {

            // SelectedItem and SelectedIndex both come from the same picker, so role_name and
            // role_id always refer to the same position in the two parallel lists.
            role_name = Convert.ToString(rolepickeractivevalue.SelectedItem);
            // roleIdList and roleNameList are filled in the same loop, so an index into the
            // picker's names is also a valid index into the ids. If SelectedIndex were ever -1,
            // this line would throw.
            role_id = roleIdList[rolepickeractivevalue.SelectedIndex];
        }
        async void OnLogin(object sender, EventArgs e)
        {


            // These values stay in Application.Current.Properties for the session, and the main
            // menu reads its role from them, so Submit is refused before any role is chosen.
            if (rolepickeractivevalue.SelectedItem == null)
            {
                await DisplayAlert("Alert", "Please Select Role", "OK");
                return;
            }
            Application.Current.Properties["RoleId"] = role_id;
            Application.Current.Properties["RoleName"] = role_name;
 


            // Replacing MainPage discards this page rather than pushing onto it, so the back
            // button cannot return to role selection.
            Application.Current.MainPage = new App2.MasterDetailPage1();




        }
    }
}
