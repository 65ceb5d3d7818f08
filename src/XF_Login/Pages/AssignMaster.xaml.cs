/*
 * Lets the user assign the task whose id is TID to one or more people, chosen through one of three
 * routes: company, designation or group. The constructor starts getAssignTo, which fills the three
 * pickers with names and keeps matching id lists. Picking an entry asks the member endpoint for
 * that entry's people and shows them in the list view for that route. The tab buttons set
 * selectedFlag, which decides which list Button_submit reads. Submit fires one create request per
 * checked person. It shares checkedCount and answeredCount with submitAssigment, so only the reply
 * that brings the two counts level shows the closing dialog.
 */
using App2;
using BizBilling.Web.Models;
using BizBillingApp.Model;
using BizBillingApp.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF_Login.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class AssignMaster : ContentPage
    {
        /// <summary>
        /// Route used by submit: 1 is company, 2 is designation, 3 is group. It starts at 2, so
        /// designation is the default until a tab is tapped.
        /// </summary>
        int selectedFlag = 2;
        /// <summary>
        /// Chooses where Ok on the final dialog leads: true replaces the main page, false pops back
        /// one page.
        /// </summary>
        bool isHome = true;
        /// <summary>
        /// Each id list runs parallel to its name list, so the index a picker selects in the names
        /// finds the id at the same index. For example, choosing companyNameList[1] sends
        /// companyIdList[1].
        /// </summary>
        List<int> companyIdList;
        List<int> desgIdList;
        List<int> groupIdList;
        List<string> companyNameList;
        List<string> desgNameList;
        List<string> groupNameList;
        /// <summary>
        /// One member result per route, kept apart so switching tabs does not drop another route's
        /// list or its items' isCk marks. Submit reads only the one that matches selectedFlag.
        /// </summary>
        getAssigntolist ObjItemList;
        getAssigntolist ObjItemListCompany;
        getAssigntolist ObjItemListGroup;
        /// <summary>
        /// Holds the most recent create reply; its message is the one shown once every request has
        /// answered.
        /// </summary>
        getTaskflowmaster assignReply;
        /// <summary>
        /// checkedCount counts create requests fired by a submit and answeredCount counts replies
        /// received. Both are reset at the start of each submit.
        /// </summary>
        int checkedCount = 0;
        int answeredCount = 0;
        public int TID;
        /// <summary>
        /// getAssignTo is async void, so it returns at its first await and TID and isHome are set
        /// before the master lists arrive. The pickers stay empty until the reply is processed.
        /// </summary>
        public AssignMaster(int tid, bool ishome)
        {
            InitializeComponent();
            getAssignTo();
            Title = "Assign To";
            TID = tid;
            isHome = ishome;
            
            
        }
        /// <summary>
        /// The three tab handlers set selectedFlag, give the active button the darker colour, reset
        /// the other two, and show only the matching layout.
        /// </summary>
        void designationClicked(object sender, EventArgs e)
        {
            selectedFlag = 2;
            btn_designation.BackgroundColor = Color.FromHex("#0b5878");
            btn_company.BackgroundColor = Color.FromHex("#137ca6");
            designationLayout.IsVisible = true;
            companyLayout.IsVisible = false;
            groupLayout.IsVisible = false;
            btn_group.BackgroundColor = Color.FromHex("#137ca6");
        }
        void CompanyClicked(object sender, EventArgs e)
        {
            selectedFlag = 1;
            btn_designation.BackgroundColor = Color.FromHex("#137ca6");
            btn_company.BackgroundColor = Color.FromHex("#0b5878");
            designationLayout.IsVisible = false;
            companyLayout.IsVisible = true;
            groupLayout.IsVisible = false;
            btn_group.BackgroundColor = Color.FromHex("#137ca6");
        }
        void GroupClicked(object sender, EventArgs e)
        {
            selectedFlag = 3;
            btn_designation.BackgroundColor = Color.FromHex("#137ca6");
            btn_company.BackgroundColor = Color.FromHex("#137ca6");
            designationLayout.IsVisible = false;
            companyLayout.IsVisible = false;
            groupLayout.IsVisible = true;
            btn_group.BackgroundColor = Color.FromHex("#0b5878");
        }
        /// <summary>
        /// Each picker change fetches members again for the newly chosen entry, replacing that
        /// route's list and any checks made in it.
        /// </summary>
        void DesignationPickeractiveid_SelectedIndexChanged(object sender, EventArgs e)
        {
            getDesignation();
        }
        void CompanyPickeractiveid_SelectedIndexChanged(object sender, EventArgs e)
        {
            getCompany();
        }

        void GroupPickeractiveid_SelectedIndexChanged(object sender, EventArgs e)
        {
            getGroupMember();
        }



        void chkgrid(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Posts the user id and company id, then on "success" rebuilds the six id and name lists
        /// and binds the names to the pickers. Any other response text is shown as the alert.
        /// Exceptions from the request or the JSON parsing give a generic server message.
        /// </summary>
        async void getAssignTo()
        {
            var helper = new Loginuser()
            {
                Uid = Convert.ToInt32(Variable.LRid),
                Companyid = Variable.CompId
            };

            try
            {
                var client = new HttpClient();
                var uri = new Uri(ServerPath.Link + "/api/Task_API_Assignto_master");

                var jsonObj = JsonConvert.SerializeObject(helper);

                var response = await client.PostAsync(uri, new StringContent(jsonObj, Encoding.UTF8, "application/json"));

                string responseJson = await response.Content.ReadAsStringAsync();

                var masterLists = JsonConvert.DeserializeObject<getDesgnationList>(responseJson);
                // The response field carries either "success" or the text shown to the user.
                string success = masterLists.response;
                if (success == "success")
                {

                
                    // Creating fresh lists on each call keeps a repeated load from appending
                    // duplicates.
                    desgIdList = new List<int>();
                    desgNameList = new List<string>();
                    companyIdList = new List<int>();
                    companyNameList = new List<string>();
                    groupIdList = new List<int>();
                    groupNameList = new List<string>();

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
                    for (int i = 0; i < masterLists.Grouplist.Count; i++)
                    {

                        groupIdList.Add(masterLists.Grouplist[i].GroupId);
                        groupNameList.Add(masterLists.Grouplist[i].GroupName);
                    }
                    // Only names are bound; ids are looked up by index when a picker changes.
                    companypickeractive.ItemsSource = companyNameList;
                    designationpickeractive.ItemsSource = desgNameList;
                    grouppickeractive.ItemsSource = groupNameList;



                }
                else
                {
                    await DisplayAlert("Alert", success, "Ok");
                }
            }
            catch
            {
                await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
            }
        }
        /// <summary>
        /// All three member fetches use the same endpoint. They differ only in which id list
        /// supplies Companyid and in the Name value ("designation", "Company" or "Group") that
        /// tells the server what the id refers to.
        /// </summary>
        async void getDesignation()
        {
            var helper = new Loginuser();

            helper.Uid = Convert.ToInt32(Variable.LRid);
            helper.Companyid = desgIdList[designationpickeractive.SelectedIndex];
            helper.Name = "designation";
            try
            {
                var client = new HttpClient();
                var uri = new Uri(ServerPath.Link + "/api/Task_API_Assignto_member");

                var jsonObj = JsonConvert.SerializeObject(helper);

                var response = await client.PostAsync(uri, new StringContent(jsonObj, Encoding.UTF8, "application/json"));

                string responseJson = await response.Content.ReadAsStringAsync();
                ObjItemList = new getAssigntolist();
                ObjItemList = JsonConvert.DeserializeObject<getAssigntolist>(responseJson);
                string success = ObjItemList.response;
                if (success == "success")
                {
                    // Submit later reads isCk from these same item objects inside ObjItemList.
                    designationListView.ItemsSource = ObjItemList.Assigntolist;
                }
                else
                {
                    await DisplayAlert("Alert", success, "Ok");
                }
            }
            catch
            {
                await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
            }
        }
        /// <summary>
        /// Same flow as getDesignation, but it uses the company picker and id list and stores the
        /// result in ObjItemListCompany.
        /// </summary>
        async void getCompany()
        {
            var helper = new Loginuser();

            helper.Uid = Convert.ToInt32(Variable.LRid);
            helper.Companyid = companyIdList[companypickeractive.SelectedIndex];
            helper.Name = "Company";
            try
            {
                var client = new HttpClient();
                var uri = new Uri(ServerPath.Link + "/api/Task_API_Assignto_member");

                var jsonObj = JsonConvert.SerializeObject(helper);

                var response = await client.PostAsync(uri, new StringContent(jsonObj, Encoding.UTF8, "application/json"));

                string responseJson = await response.Content.ReadAsStringAsync();
                ObjItemListCompany = new getAssigntolist();
                ObjItemListCompany = JsonConvert.DeserializeObject<getAssigntolist>(responseJson);
                string success = ObjItemListCompany.response;
                if (success == "success")
                {
                    companyListView.ItemsSource = ObjItemListCompany.Assigntolist;
                }
                else
                {
                    await DisplayAlert("Alert", success, "Ok");
                }
            }
            catch
            {
                await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
            }
        }
        /// <summary>
        /// Same flow as getDesignation, but it uses the group picker and id list and stores the
        /// result in ObjItemListGroup.
        /// </summary>
        async void getGroupMember()
        {
            var helper = new Loginuser();

            helper.Uid = Convert.ToInt32(Variable.LRid);
            helper.Companyid = groupIdList[grouppickeractive.SelectedIndex];
            helper.Name = "Group";
            try
            {
                var client = new HttpClient();
                var uri = new Uri(ServerPath.Link + "/api/Task_API_Assignto_member");

                var jsonObj = JsonConvert.SerializeObject(helper);

                var response = await client.PostAsync(uri, new StringContent(jsonObj, Encoding.UTF8, "application/json"));

                string responseJson = await response.Content.ReadAsStringAsync();
                ObjItemListGroup = new getAssigntolist();
                ObjItemListGroup = JsonConvert.DeserializeObject<getAssigntolist>(responseJson);
                string success = ObjItemListGroup.response;
                if (success == "success")
                {
                    groupListView.ItemsSource = ObjItemListGroup.Assigntolist;
                }
                else
                {
                    await DisplayAlert("Alert", success, "Ok");
                }
            }
            catch
            {
                await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
            }
        }

        public void onDesignationItemTap(object sender, ItemTappedEventArgs e)
        {

            var item = (ListView)sender;
            // Clearing the selection stops the tapped row from staying highlighted; the tap does
            // nothing else.
            item.SelectedItem = null; // de-select the row



        }
        /// <summary>
        /// Reads the member list for the active route and alerts and returns if it was never loaded
        /// or is empty. Otherwise it starts one submitAssigment for each checked item without
        /// awaiting it. For example, if two of three people are checked, checkedCount ends at 2,
        /// two requests go out, and the dialog appears after the second reply.
        /// </summary>
        async void Button_submit(object sender, EventArgs e)
        {
            checkedCount = 0;
            answeredCount = 0;
            if(selectedFlag == 1)
            {
                if (ObjItemListCompany == null || ObjItemListCompany.Assigntolist.Count == 0)
                {
                    await DisplayAlert("Alert", "cPlease select atleast one person!", "Ok");
                    return;
                }
                for (int i = 0; i < ObjItemListCompany.Assigntolist.Count; i++)
                {
                    if (ObjItemListCompany.Assigntolist[i].isCk)
                    {
                        // Each request uses Twfid 0 and the current TID, takes Cuid from
                        // Variable.Userid and Fuid from the checked person, and sends the same
                        // remark text to everyone.
                        var helper = new Taskforword();
                        helper.Twfid = 0;
                        helper.Tid = TID;
                        helper.Cuid = Convert.ToInt32(Variable.Userid);
                        helper.Fuid = ObjItemListCompany.Assigntolist[i].Uid;
                        helper.Remark = remark.Text;
                        checkedCount++;
                        // Not awaited: the call returns at its first await, so the loop goes on
                        // and all the requests are in flight together.
                        submitAssigment(helper);
                    }
                }
            } else if (selectedFlag == 2)
            {
                if (ObjItemList == null || ObjItemList.Assigntolist.Count==0)
                {
                    await DisplayAlert("Alert", "oPlease select atleast one person!", "Ok");
                    return;
                }
                for (int i = 0; i < ObjItemList.Assigntolist.Count; i++)
                {
                    if (ObjItemList.Assigntolist[i].isCk)
                    {
                        var helper = new Taskforword();
                        helper.Twfid = 0;
                        helper.Tid = TID;
                        helper.Cuid = Convert.ToInt32(Variable.Userid);
                        helper.Fuid = ObjItemList.Assigntolist[i].Uid;
                        helper.Remark = remark.Text;
                        checkedCount++;
                        submitAssigment(helper);
                    }
                }
            } else if (selectedFlag == 3)
            {
                if (ObjItemListGroup == null || ObjItemListGroup.Assigntolist.Count == 0)
                {
                    await DisplayAlert("Alert", "g Please select atleast one person!", "Ok");
                    return;
                }
                for (int i = 0; i < ObjItemListGroup.Assigntolist.Count; i++)
                {
                    if (ObjItemListGroup.Assigntolist[i].isCk)
                    {
                        var helper = new Taskforword();
                        helper.Twfid = 0;
                        helper.Tid = TID;
                        helper.Cuid = Convert.ToInt32(Variable.Userid);
                        helper.Fuid = ObjItemListGroup.Assigntolist[i].Uid;
                        helper.Remark = remark.Text;
                        checkedCount++;
                        submitAssigment(helper);
                    }
                }
            }
            // Reached when a list exists but nothing in it is checked, so no request was sent.
            if (checkedCount == 0)
            {
                await DisplayAlert("Alert", "Please select atleast one person!", "Ok");
            }
        }
        void ExitBtn(System.Object sender, System.EventArgs e)
        {
            // Leaves the page without sending anything.
            Navigation.PopAsync();
        }
        /// <summary>
        /// Posts one assignment and counts the reply. When answeredCount equals checkedCount, it
        /// shows the last reply's message with Ok and "Assign More". Ok leaves the page as isHome
        /// decides; "Assign More" keeps the page and its checks as they are.
        /// </summary>
        async void submitAssigment(Taskforword assignment)
        {
            try
            {
                var client = new HttpClient();
                var uri = new Uri(ServerPath.Link + "/api/Task_API_Assignto_create");

                var jsonObj = JsonConvert.SerializeObject(assignment);

                var response = await client.PostAsync(uri, new StringContent(jsonObj, Encoding.UTF8, "application/json"));

                string responseJson = await response.Content.ReadAsStringAsync();

                assignReply = new getTaskflowmaster();
                assignReply = JsonConvert.DeserializeObject<getTaskflowmaster>(responseJson);

                // A request that throws goes to catch without raising answeredCount. If any
                // request fails, it shows its own error alert and the closing dialog does not
                // appear.
                answeredCount++;
                if (checkedCount ==answeredCount)
                {
                     // Only the message of the reply that arrived last is shown; earlier replies'
                     // messages are replaced in assignReply without being displayed.
                     var action = await DisplayAlert("Alert", assignReply.message, "Ok", "Assign More");
                    if (action)
                    {
                        if (isHome)
                        {
                            Application.Current.MainPage = new MasterDetailPage1();
                        }
                        else
                        {
                            await Navigation.PopAsync();
                        }
                    }
                }
            }
            catch
            {
                await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
            }
        }
    }
}
