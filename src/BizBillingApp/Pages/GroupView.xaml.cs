/*
 * Shows one group's members and lets the user add members, remove a member, edit the group or
 * delete it. On construction the page posts the group id and the stored user id to the group view
 * endpoint, and the reply fills ObjItemList, the member list and the title. Removing a member
 * posts to a second endpoint and rebinds the list from its reply, which also replaces ObjItemList.
 * The update button reads the first GroupTbl row of whichever reply came last. Deleting the group
 * posts the user and company ids, and on success pushes the returned groups into the shared group
 * list view before leaving the page.
 */
using BizBilling.Web.Models;
using BizBillingApp.JsonModel;
using BizBillingApp.Utils;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF_Login.Pages;

namespace BizBillingApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupView : ContentPage
    {
        /// <summary>
        /// Identifies the group in every request this page sends; it is set once in the
        /// constructor.
        /// </summary>
        long group_id;
        /// <summary>
        /// Holds the most recent deserialized reply from either the view endpoint or the
        /// member-delete endpoint, and is null until the first load completes.
        /// </summary>
        BizBilling.Web.Models.getGroupViewTable ObjItemList;

        public GroupView(long groupId)
        {
            InitializeComponent();
            group_id = groupId;
            // GetGroupList is async void and not awaited, so the constructor carries on once the
            // method reaches its first await, and the list fills in later.
            GetGroupList();
            // Exposes this page's member list view through the static Variable holder so that code
            // outside this page can reach it.
            Variable.groupmemberListView = groupmamberListView;
        }
        public void AddBtuClicked(object sender, EventArgs e)
        {
            // The add-member page receives only the group id, and this page's list is not reloaded
            // here.
            Navigation.PushAsync(new AddMamberGroup(group_id));
        }
        public void Button_Delete(object sender, EventArgs e)
        {
            DeleteGroup();
        }
        public void Button_Update(object sender, EventArgs e)
        {
            // Builds a fresh GroupTbl from the first group row of the last loaded response. Before
            // GetGroupList finishes, or after it failed, ObjItemList is still null and the tap does
            // nothing.
            if (ObjItemList == null)
                return;
            Navigation.PushAsync(new AddNewGroup(new BizBilling.Web.Models.GroupTbl { GroupName = ObjItemList.GroupTbl[0].GroupName, GroupId = ObjItemList.GroupTbl[0].GroupId, Companyid = ObjItemList.GroupTbl[0].Companyid, Uid = ObjItemList.GroupTbl[0].Uid, Createdt = ObjItemList.GroupTbl[0].Createdt }));
        }
        public async void memberItemTaped(object sender, ItemTappedEventArgs e)
        {
            Groupmemberlist member = e.Item as Groupmemberlist;
            // Any tap on a member opens the delete confirmation; choosing Cancel leaves the list
            // untouched.
            var answer = await DisplayAlert("Delete", "Are you sure to delete?", "Ok", "Cancel");
            if (answer)
            {
                removeGroupMember(member.Uid);
            }
        }
        public async void GetGroupList()
        {
            popupView.IsVisible = true;
            if (NetworkCheck.IsInternet())
            {
                var postData = new GroupTbl
                {
                    GroupId = group_id,
                    Uid = Convert.ToInt32(Application.Current.Properties["Userid"])
                };
                string json = JsonConvert.SerializeObject(postData);
                try
                {
                    HttpClient client = new HttpClient();
                    var response = await client.PostAsync(ServerPath.Link + "/api/GroupMaster_API_view", new StringContent(json, Encoding.UTF8, "application/json"));
                    string result = await response.Content.ReadAsStringAsync();
                    ObjItemList = new BizBilling.Web.Models.getGroupViewTable();
                    ObjItemList = JsonConvert.DeserializeObject<BizBilling.Web.Models.getGroupViewTable>(result);
                    groupmamberListView.ItemsSource = ObjItemList.Groupmemberlist;
                    // Title comes from the first GroupTbl entry; an empty array throws here, and the catch
                    // reports it before the overlay is hidden.
                    Title = ObjItemList.GroupTbl[0].GroupName;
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
            // Reached on both branches, and after a failed request or reply, which the catch reports.
            popupView.IsVisible = false;
        }
        public async void removeGroupMember(int Uid)
        {
            popupView.IsVisible = true;
            if (NetworkCheck.IsInternet())
            {
                var postData = new GroupTbl
                {
                    GroupId = group_id,
                    Uid = Uid
                };
                string json = JsonConvert.SerializeObject(postData);
                try
                {
                    HttpClient client = new HttpClient();
                    var response = await client.PostAsync(ServerPath.Link + "/api/GroupMaster_API_memberdelete", new StringContent(json, Encoding.UTF8, "application/json"));
                    string result = await response.Content.ReadAsStringAsync();
                    ObjItemList = new BizBilling.Web.Models.getGroupViewTable();
                    ObjItemList = JsonConvert.DeserializeObject<BizBilling.Web.Models.getGroupViewTable>(result);
                    // The reply's member list replaces the bound list and ObjItemList, while Title
                    // keeps the value set by the initial load.
                    groupmamberListView.ItemsSource = ObjItemList.Groupmemberlist;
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
            popupView.IsVisible = false;
        }
        public async void DeleteGroup()
        {
            // Unlike the other two requests, this one shows no overlay while it runs.
            if (NetworkCheck.IsInternet())
            {
                var postData = new GroupTbl
                {
                    GroupId = group_id,
                    Uid = Convert.ToInt32(Application.Current.Properties["Userid"]),
                    Companyid = Convert.ToInt32(Application.Current.Properties["CompId"])
                };
                string json = JsonConvert.SerializeObject(postData);
                try
                {
                    HttpClient client = new HttpClient();
                    var response = await client.PostAsync(ServerPath.Link + "/api/GroupMaster_API_Delete", new StringContent(json, Encoding.UTF8, "application/json"));
                    string result = await response.Content.ReadAsStringAsync();
                    getGroupTbl groups = JsonConvert.DeserializeObject<getGroupTbl>(result);
                    // Only the exact string "success" counts; any other response shows the
                    // server's message and keeps the page open.
                    if (groups.response == "success")
                    {
                        // The reply carries the refreshed group list, which is bound to the shared
                        // list view before the page pops back.
                        Variable.groupListView.ItemsSource = groups.GroupTbl;
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        await DisplayAlert("Alert", groups.message, "OK");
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
