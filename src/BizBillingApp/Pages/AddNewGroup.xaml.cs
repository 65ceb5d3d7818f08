/*
 * Creates a group or renames an existing one: the parameterless constructor leaves the group id at
 * zero, while the data constructor preloads the name, id and creation date. On save, the name is
 * validated and then serialized with the stored user and company ids. It is posted to the create
 * or update endpoint, chosen by the id. A "success" reply refreshes the shared group list and
 * closes the page.
 */
using BizBilling.Web.Models;
using BizBillingApp.Utils;
using Newtonsoft.Json;
using Plugin.FilePicker;
using System;
using System.Net.Http;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BizBillingApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddNewGroup : ContentPage
    {
        DateTime creatdate = DateTime.Now;
        /// <summary>
        /// Stays zero for a new group; a nonzero value sends the request to the update endpoint.
        /// </summary>
        long groupId;
        public AddNewGroup()
        {
            InitializeComponent();
            this.Title = "Add New Group";
        }
        public AddNewGroup(GroupTbl data)
        {
            InitializeComponent();
            btn_save.Text = "UPDATE";
            this.Title = "Update Group Name";
            CategoryName.Text = data.GroupName;
            // Keeps the original creation date so that an update sends it back instead of the
            // current time.
            creatdate = data.Createdt;
            groupId = data.GroupId;
        }
        private void ExitBtn(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            Resultvalidation result = Utils.Validation.UserNamevalidation(CategoryName.Text, true);
            if (!result.flag)
            {
                await DisplayAlert("Alert", result.message, "OK");
                CategoryName.Focus();
                return;
            }
            // Uid and Companyid are read from the application properties "Userid" and "CompId",
            // which must already be set.
            var details = JsonConvert.SerializeObject(new GroupTbl
            {
                Uid = Convert.ToInt32(Application.Current.Properties["Userid"]),
                Companyid = Convert.ToInt32(Application.Current.Properties["CompId"]),
                GroupName = CategoryName.Text,
                GroupId = groupId,
                Createdt = creatdate
            });

            HttpClient client = new HttpClient();

            try
            {
                var response = "";
                if (groupId == 0)
                {
                    response = await (await client.PostAsync(ServerPath.Link + "/api/GroupMaster_API_Create", new StringContent(details, Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();
                }
                else
                {
                    response = await (await client.PostAsync(ServerPath.Link + "/api/GroupMaster_API_Update", new StringContent(details, Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();
                }
                // The reply is expected to carry a response string and the refreshed group list;
                // any failure to post, read or parse it reaches the catch below.
                getGroupTbl groups = JsonConvert.DeserializeObject<getGroupTbl>(response);
                var msg = groups.response;
                if (msg == "success")
                {
                    // Replaces the items of the shared list view so the page underneath shows
                    // current data after this page is popped.
                    Utils.Variable.groupListView.ItemsSource = groups.GroupTbl;
                    await Navigation.PopAsync();
                }
                else
                    await DisplayAlert("Alert", msg, "Ok");
            }
            catch
            {
                await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
            }
        }
    }
}
