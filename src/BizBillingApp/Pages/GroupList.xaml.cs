/*
 * Loads the current company's groups into a list page. On construction it posts the company and
 * user ids from the application properties to the server's group list endpoint, then binds the
 * returned groups to the list view and shows their count in the title. Tapping a group opens its
 * detail page by id, and the add button opens the new-group page. The list view is also published
 * through Variable.groupListView.
 */
using System;
using System.Net.Http;
using System.Text;
using BizBilling.Web.Models;
using BizBillingApp.JsonModel;
using BizBillingApp.Utils;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BizBillingApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupList : ContentPage
    {
        public GroupList()
        {
            InitializeComponent();
            // GetGroupList is async void and not awaited, so the constructor returns before the
            // list is filled.
            GetGroupList();
            Variable.groupListView = groupListView;
        }

        public void AddBtuClicked(Object sender, EventArgs e)
        {
            // Replaces the count-bearing title that GetGroupList set.
            this.Title = "Groups";
            Navigation.PushAsync(new AddNewGroup());
        }

        public void groupItemTaped(object sender, ItemTappedEventArgs e)
        {         
            Navigation.PushAsync(new GroupView((e.Item as GroupTbl).GroupId));
        }

        public async void GetGroupList()
        {
            // The overlay stays visible for the whole call and is hidden on every path.
            popupView.IsVisible = true;
            if (NetworkCheck.IsInternet())
            {
                string uri = ServerPath.Link + "/api/GroupMaster_API_List";

                GroupTbl request = new GroupTbl();
                // Both keys must already exist in the properties, and these lines run outside the
                // try.
                request.Companyid = System.Convert.ToInt32(Application.Current.Properties["CompId"]);
                request.Uid = System.Convert.ToInt32(Application.Current.Properties["Userid"]);

                var json = JsonConvert.SerializeObject(request);
                try
                {
                    HttpClient httpClient = new HttpClient();
                    var httpResponse = await httpClient.PostAsync(uri, new StringContent(json, Encoding.UTF8, "application/json"));
                    string result = await httpResponse.Content.ReadAsStringAsync();
                    getGroupTbl groups = JsonConvert.DeserializeObject<getGroupTbl>(result);
                    this.groupListView.ItemsSource = groups.GroupTbl;
                    // Three returned groups give the title "Groups(3)".
                    this.Title = "Groups(" + groups.GroupTbl.Count.ToString() + ")";
                }
                catch
                {
                    // A failure while sending, reading or parsing the request lands here.
                    await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
                }
            }
            else
            {
                await this.DisplayAlert("JSONParsing", "No network is available.", "Ok");
            }
            popupView.IsVisible = false;
        }

    }
}
