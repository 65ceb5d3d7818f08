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
            GetGroupList();
            Variable.groupListView = groupListView;
        }

        public void AddBtuClicked(Object sender, EventArgs e)
        {
            this.Title = "Groups";
            Navigation.PushAsync(new AddNewGroup());
        }

        public void estimateItemTaped(object sender, ItemTappedEventArgs e)
        {         
            GroupView GV = new GroupView((e.Item as GroupTbl).GroupId);
            Navigation.PushAsync(GV);
        }

        public async void GetGroupList()
        {
            popupView.IsVisible = true;
            if (NetworkCheck.IsInternet())
            {
                string uri = ServerPath.Link + "/api/GroupMaster_API_List";

                GroupTbl mList = new GroupTbl();
                mList.Companyid = System.Convert.ToInt32(Application.Current.Properties["CompId"]);
                mList.Uid = System.Convert.ToInt32(Application.Current.Properties["Userid"]);

                var CreateContact = JsonConvert.SerializeObject(mList);
                try
                {
                    HttpClient httpClient = new HttpClient();
                    var httpResponse1 = await httpClient.PostAsync(uri, new StringContent(CreateContact, Encoding.UTF8, "application/json"));
                    string strPostpc = await httpResponse1.Content.ReadAsStringAsync();
                    getGroupTbl F = new getGroupTbl();
                    F = JsonConvert.DeserializeObject<getGroupTbl>(strPostpc);
                    this.groupListView.ItemsSource = F.GroupTbl;
                    this.Title = "Groups(" + F.GroupTbl.Count.ToString() + ")";
                }
                catch
                {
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
