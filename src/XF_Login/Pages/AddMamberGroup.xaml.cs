/*
 * Loads the company and designation lists from the server, fetches the members of the chosen
 * company or designation, and adds each checked member to the group passed to the constructor. The
 * constructor starts getAssignTo, which fills both pickers along with id lists kept at matching
 * indexes. Picking an entry calls getDesignation or getCompany, which keep the member list in
 * ObjItemList or ObjItemListCompany and show it. Button_submit reads the checked members from
 * whichever list isDesignation selects, and submitAssigment posts them one by one, using
 * checkedCount and answeredCount to find the last reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BizBilling.Web.Models;
using BizBillingApp.Model;

namespace XF_Login.Pages
{
    public partial class AddMamberGroup : ContentPage
    {
        /// <summary>
        /// Each id list is filled in step with its name list, so a picker's SelectedIndex gives
        /// both the name and its id.
        /// </summary>
        List<int> companyIdList;
        List<int> desgIdList;
        List<string> companyNameList;
        List<string> desgNameList;
        /// <summary>
        /// Holds the last designation member list, and Button_submit reads each item's isCk flag
        /// from it.
        /// </summary>
        getAssigntolist ObjItemList;
        getAssigntolist ObjItemListCompany;
        /// <summary>
        /// Starts true, so Button_submit reads the designation list until CompanyClicked sets it to
        /// false.
        /// </summary>
        Boolean isDesignation = true;
		/// <summary>
		/// Button_submit resets both counters, and submitAssigment compares them to know when the
		/// last member reply has arrived.
		/// </summary>
		int checkedCount;
		int answeredCount;
		public long GroupId;

		public AddMamberGroup (long groupId)
		{
			InitializeComponent ();
            // getAssignTo is async void, so the constructor returns before the pickers are filled.
            getAssignTo();
            this.Title = "Add Member";
			this.GroupId = groupId;
		}

        private void designationClicked(object sender, EventArgs e)
        {
            // Switching tabs does not clear the other tab's list, so each tab keeps its last
            // fetched members and their checks.
            isDesignation = true;
            // The darker colour marks the active tab, and CompanyClicked swaps the two colours.
            btn_designation.BackgroundColor = Color.FromHex("#0b5878");
            btn_company.BackgroundColor = Color.FromHex("#137ca6");
            designationLayout.IsVisible = true;
            companyLayout.IsVisible = false;
        }

        private void CompanyClicked(object sender, EventArgs e)
        {
            isDesignation = false;
            btn_designation.BackgroundColor = Color.FromHex("#137ca6");
            btn_company.BackgroundColor = Color.FromHex("#0b5878");
            designationLayout.IsVisible = false;
            companyLayout.IsVisible = true;
        }
        private void DesignationPickeractiveid_SelectedIndexChanged(object sender, EventArgs e)
        {
            getDesignation();
        }
        private void CompanyPickeractiveid_SelectedIndexChanged(object sender, EventArgs e)
        {
            getCompany();
        }
        private void chkgrid(object sender, EventArgs e)
        {
        }

        async void getAssignTo()
        {
            // Sends the current user id, with LRid converted to int, and the current company id.
            var request = new Loginuser()
            {
                Uid = Convert.ToInt32(BizBillingApp.Utils.Variable.LRid),
                Companyid = BizBillingApp.Utils.Variable.CompId,

            };
            var stringPayload = JsonConvert.SerializeObject(request);
            try
            {
                var httpClient = new HttpClient();
                var httpResponse = await httpClient.PostAsync(BizBillingApp.Utils.ServerPath.Link + "/api/Task_API_Assignto_master", new StringContent(stringPayload, System.Text.Encoding.UTF8, "application/json"));

                var response = await httpResponse.Content.ReadAsStringAsync();
                var masterLists = JsonConvert.DeserializeObject<getDesgnationList>(response);
                var status = masterLists.response;
                // The four lists are rebuilt only on "success". Any other status text is shown as
                // the alert, and lists from an earlier load stay as they were.
                if (status == "success")
                {
                    desgIdList = new List<int>();
                    desgNameList = new List<string>();
                    companyIdList = new List<int>();
                    companyNameList = new List<string>();

                    // Example: if the company list holds ids 7 and 9, picking the second name
                    // (index 1) later sends Companyid 9.
                    for (int i = 0; i < masterLists.Compnanylist.Count; i++)
                    {
                        companyIdList.Add(masterLists.Compnanylist[i].Companyid);
                        companyNameList.Add(masterLists.Compnanylist[i].Companyname);
                    }

                    for (int i = 0; i < masterLists.DesignationList.Count; i++)
                    {
                        desgIdList.Add(masterLists.DesignationList[i].Designationid);
                        desgNameList.Add(masterLists.DesignationList[i].Designationname);
                    }
                    companypickeractive.ItemsSource = companyNameList;
                    designationpickeractive.ItemsSource = desgNameList;
                }
                else
                {
                    await DisplayAlert("Alert", status, "Ok");
                    return;
                }
            }
            catch
            {
                await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
            }

        }

        async void getDesignation()
        {

            var request = new Loginuser()
            {
                Uid = Convert.ToInt32(BizBillingApp.Utils.Variable.LRid),
            };

            // The designation id goes in the Companyid field, and Name tells the endpoint which
            // kind of id it is.
            request.Companyid = desgIdList[designationpickeractive.SelectedIndex];

            request.Name = "designation";

            var stringPayload = JsonConvert.SerializeObject(request);
            try
            {
                var httpClient = new HttpClient();
                var httpResponse = await httpClient.PostAsync(BizBillingApp.Utils.ServerPath.Link + "/api/Task_API_Assignto_member", new StringContent(stringPayload, System.Text.Encoding.UTF8, "application/json"));

                var response = await httpResponse.Content.ReadAsStringAsync();
                ObjItemList = new getAssigntolist();
                // The object created on the previous line is replaced by the deserialized reply.
                ObjItemList = JsonConvert.DeserializeObject<getAssigntolist>(response);
                var status = ObjItemList.response;
                if (status == "success")
                {
                    // Binds the same objects that Button_submit later scans for isCk.
                    designationListView.ItemsSource = ObjItemList.Assigntolist;
                }
                else
                {
                    await DisplayAlert("Alert", status, "Ok");
                    return;
                }
            }
            catch
            {
                await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
            }

        }

        async void getCompany()
        {

            var request = new Loginuser()
            {
                Uid = Convert.ToInt32(BizBillingApp.Utils.Variable.LRid),
            };

            // Same request as getDesignation, but it sends the company id with Name "Company".
            request.Companyid = companyIdList[companypickeractive.SelectedIndex];

            request.Name = "Company";

            var stringPayload = JsonConvert.SerializeObject(request);
            try
            {
                var httpClient = new HttpClient();
                var httpResponse = await httpClient.PostAsync(BizBillingApp.Utils.ServerPath.Link + "/api/Task_API_Assignto_member", new StringContent(stringPayload, System.Text.Encoding.UTF8, "application/json"));

                var response = await httpResponse.Content.ReadAsStringAsync();
                ObjItemListCompany = new getAssigntolist();
                ObjItemListCompany = JsonConvert.DeserializeObject<getAssigntolist>(response);
                var status = ObjItemListCompany.response;
                if (status == "success")
                {
                    companyListView.ItemsSource = ObjItemListCompany.Assigntolist;
                }
                else
                {
                    await DisplayAlert("Alert", status, "Ok");
                    return;
                }
            }
            catch
            {
                await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
            }

        }

        public void onDesignationItemTap(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        async void Button_submit(object sender, EventArgs e)
        {
			// Resetting the counters here lets each submit detect its own last reply.
			checkedCount = 0; answeredCount = 0;
			var members = new List<GroupTbl>();
			if (!isDesignation)
			{
				// Stops here if no member list has been fetched for this tab, or if it came back
				// empty.
				if (ObjItemListCompany == null || ObjItemListCompany.Assigntolist.Count == 0)
				{
					await DisplayAlert("Alert", "Please select atleast one person!", "Ok");
					return;
				}
				for (int i = 0; i < ObjItemListCompany.Assigntolist.Count; i++)
				{
					// Only checked items become GroupTbl rows, each tagged with this page's
					// GroupId.
					if (ObjItemListCompany.Assigntolist[i].isCk)
					{
						var model = new GroupTbl
						{
							GroupId = GroupId,
							Uid = ObjItemListCompany.Assigntolist[i].Uid
						};
						checkedCount++;
						members.Add(model);
					}
				}
			}
			else
			{
				if (ObjItemList == null || ObjItemList.Assigntolist.Count == 0)
				{
					await DisplayAlert("Alert", "Please select atleast one person!", "Ok");
					return;
				}
				for (int i = 0; i < ObjItemList.Assigntolist.Count; i++)
				{
					if (ObjItemList.Assigntolist[i].isCk)
					{
						var model = new GroupTbl
						{
							GroupId = GroupId,
							Uid = ObjItemList.Assigntolist[i].Uid
						};
						checkedCount++;
						members.Add(model);
					}
				}
			}
			// Covers a list that has members but none of them checked.
			if (checkedCount == 0)
			{
				await DisplayAlert("Alert", "Please select atleast one person!", "Ok");
				return;
			}
			try
			{
				// Members are posted one after another. The first failing post stops the rest and
				// shows the server error alert.
				foreach (var member in members)
					await submitAssigment(member);
			}
			catch
			{
				await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
			}
        }

        void ExitBtn(object sender, EventArgs e)
        {
			// The pop is not awaited, so the handler returns at once.
			Navigation.PopAsync();
        }

		async System.Threading.Tasks.Task submitAssigment(GroupTbl member)
		{
			var stringPayload = JsonConvert.SerializeObject(member);
			var httpClient = new HttpClient();
			var httpResponse = await httpClient.PostAsync(BizBillingApp.Utils.ServerPath.Link + "/api/GroupMaster_API_Assignto_create", new StringContent(stringPayload, Encoding.UTF8, "application/json"));

			var response = await httpResponse.Content.ReadAsStringAsync();

			var groupReply = JsonConvert.DeserializeObject<getGroupViewTable>(response);
			var status = groupReply.response;

			// Example: with three checked members, the first two replies raise answeredCount to 1
			// and 2. The third makes it equal to checkedCount, and that reply's message is shown.
			answeredCount++;
			if (checkedCount == answeredCount)
			{
				// DisplayAlert returns true for "Ok" and false for "Add More". Only "Ok" leaves
				// the page, and "Add More" keeps it open.
				if (await DisplayAlert("Alert", groupReply.message, "Ok", "Add More"))
				{
					// The shared group member list is refreshed only when the last reply reports
					// success.
					if (status == "success")
						BizBillingApp.Utils.Variable.groupmemberListView.ItemsSource = groupReply.Groupmemberlist;
					await Navigation.PopAsync();
				}
			}
		}
	}
}
