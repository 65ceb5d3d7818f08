/*
 * Shows one task's details, its reply thread and the members who can receive replies, and lets the
 * user post text or file replies. The constructor starts three async loads at once: task details,
 * reply remarks and members. Each load posts a Loginuser JSON with the current user id and the
 * task id to a server API and fills labels, lists or the picker from the result. The member load
 * also fills mamberIdlist, which the send methods use to turn the picker's selected index into a
 * recipient id. Every request shows the shared popupViewSave overlay and hides it when done, so
 * the first load to finish hides it while the others may still be running.
 */
using BizBilling.Web.Models;
using BizBillingApp.JsonModel;
using BizBillingApp.Model;
using BizBillingApp.Utils;
using Newtonsoft.Json;
using Plugin.FilePicker;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace BizBillingApp.Pages
{   
    [XamlCompilation(XamlCompilationOptions.Compile)] 
    public partial class TaskView : ContentPage
    {   
        /// <summary>
        /// Full task response from GetTaskList. It stays null until that call succeeds, and EditBtn
        /// hands it to AddNewTask unchanged.
        /// </summary>
        private getTaskSinglefull ObjItemList;
        /// <summary>
        /// Task id from the constructor. The reply refresh, both send methods and the forward page
        /// reuse it.
        /// </summary>
        private int TID;
        /// <summary>
        /// Holds user ids in the same order as the names in personpickeractivevalue, so the
        /// picker's SelectedIndex picks the recipient id. GetMemberList replaces it on every call.
        /// </summary>
        private List<int> mamberIdlist;
        public TaskView(int tid)
        {
            InitializeComponent();
            this.TID = tid;
            
            // These calls are async void and are not awaited, so they run concurrently and the
            // page appears before any data arrives. The reply list starts in mode 0, the same mode
            // as the unchecked checkbox.
            GetTaskList(tid);            
            GetReplyList(tid,0);
            GetMemberList(tid);
        }

        void chkgrid(object sender,EventArgs e)
        {  
            // Reloads the whole reply list, sending 1 when the box is checked and 0 when it is
            // not, and replaces what is shown.
            if (checkbox.IsChecked == true)
                GetReplyList(this.TID,1);
            else
                GetReplyList(this.TID,0);
        }

        //get task view by tid
        public async void GetTaskList(int Tid) 
        {
            this.popupViewSave.IsVisible = true;
            if (NetworkCheck.IsInternet())
            {
                // Loginuser is reused as the request body: Companyid carries the task id here, not
                // a value from the user record.
                var obj = new Loginuser()
                {
                    Uid = Convert.ToInt32(Variable.Userid),
                    Companyid = Tid,
                };
                var json = JsonConvert.SerializeObject(obj);
                try
                {
                    // A new HttpClient is created for each request, as in every method on this
                    // page.
                    HttpClient client = new HttpClient();               
                    var response = await client.PostAsync(ServerPath.Link + "/api/Task_API_View", new StringContent(json, Encoding.UTF8, "application/json"));
                    var content = await response.Content.ReadAsStringAsync();
                    ObjItemList = new getTaskSinglefull();
                    // Replaces the empty instance created on the line above with the server's
                    // data.
                    ObjItemList = JsonConvert.DeserializeObject<getTaskSinglefull>(content);

                    // Only the first element of TaskSinglefull is read. An empty list or a missing
                    // field throws, and the catch below turns that into the generic server error
                    // alert.
                    this.Title = ObjItemList.TaskSinglefull[0].Title; // set page title
                    name.Text = ObjItemList.TaskSinglefull[0].Title;
                    status.Text = ObjItemList.TaskSinglefull[0].TStatus;
                    priority.Text = ObjItemList.TaskSinglefull[0].Priorityname;
                    // Carriage returns and line feeds are removed from the server's colour string
                    // before it is parsed as hex.
                    priority.TextColor = Color.FromHex(
                        ObjItemList.TaskSinglefull[0].pcolor
                        .Replace("\r", "")
                        .Replace("\n", ""));
                    createdby.Text = ObjItemList.TaskSinglefull[0].Createdby;
                    // ToShortDateString formats with the device's current culture, so the same
                    // date can look different on different phones.
                    createData.Text = ObjItemList.TaskSinglefull[0].Createdate.ToShortDateString();
                    days.Text = ObjItemList.TaskSinglefull[0].Durationindays.ToString() + " Days";
                    complicationData.Text = ObjItemList.TaskSinglefull[0].Completiondate.ToShortDateString();
                    subject.Text = ObjItemList.TaskSinglefull[0].Tasksubjectname;
                    description.Text = ObjItemList.TaskSinglefull[0].Description;

                    //set relation list
                    AttachementListView.ItemsSource = ObjItemList.Taskattachment;
                    ForwardedListView.ItemsSource = ObjItemList.Assigntolist;

                    //hide button is not login user
                    if(Convert.ToInt32(Variable.Userid) != ObjItemList.TaskSinglefull[0].Uid)
                    {
                        EditName.IsVisible = false;
                    }
                }
                catch
                {
                    // Every failure lands here: network errors, a body that is not JSON, and
                    // missing fields.
                    await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
                }
            }
            else
            {
                await DisplayAlert("JSONParsing", "No network is available.", "Ok");
            }
            // Reached on every path, including errors and no network, so the overlay is always
            // cleared.
            this.popupViewSave.IsVisible = false;
        }

        //get assign to list
        public async void GetMemberList(int Tid)
        {
            this.popupViewSave.IsVisible = true;
            if (NetworkCheck.IsInternet())
            {
                var obj = new Loginuser()
                {
                    Uid = Convert.ToInt32(Variable.Userid),
                    Companyid = Tid,
                };
                var json = JsonConvert.SerializeObject(obj);
                try
                {
                    HttpClient client = new HttpClient();
                    // Returns the users who can be picked as the recipient of a reply on this
                    // task.
                    var response = await client.PostAsync(ServerPath.Link + "/api/Task_API_Replymember", new StringContent(json, Encoding.UTF8, "application/json"));
                    var content = await response.Content.ReadAsStringAsync();
                    BizBilling.Web.Models.getReplyuserlist replyUsers = JsonConvert.DeserializeObject<BizBilling.Web.Models.getReplyuserlist>(content);

                    var nameList = new List<string>();
                    mamberIdlist = new List<int>();
                    // Names and ids are filled in the same loop so index i means the same user in
                    // both lists. For example, picker row 2 sends mamberIdlist[2] as Ruid.
                    for (int i = 0; i < replyUsers.replyuserlist.Count; i++)
                    {
                        nameList.Add(replyUsers.replyuserlist[i].Name);
                        mamberIdlist.Add(replyUsers.replyuserlist[i].uid);
                    }
                    personpickeractivevalue.ItemsSource = nameList;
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
            this.popupViewSave.IsVisible = false;
        }

        //send reply from edit
        public async void sendReply()
        {
            if (NetworkCheck.IsInternet())
            {
                // Checks that a recipient is chosen and that the text is not null or empty. Text
                // made only of spaces still passes.
                if (personpickeractivevalue.SelectedItem == null)
                {
                    await DisplayAlert("Alert", "Please select user first", "OK");
                    return;
                }
                if (replytext.Text == "" || replytext.Text == null)
                {
                    await DisplayAlert("Alert", "Enter reply text !!", "OK");
                    return;
                }
                
                // Twrid 0 marks a new remark. Suid is the sender (the current user) and Ruid, set
                // below, is the recipient.
                Taskworkflowremark reply = new Taskworkflowremark()
                {
                    Twrid = 0,
                    Tid = TID,
                    Suid = Convert.ToInt32(Variable.Userid)
                };
                reply.Ruid = mamberIdlist[personpickeractivevalue.SelectedIndex];
                reply.Remark = replytext.Text;
                // The flags mark this as a text remark. sendAttachment sets the opposite values
                // and sends empty remark text.
                reply.Istext = 1;
                reply.Isattachment = 0;
                reply.Isread = 0;
                reply.Filename = "";
                reply.Attachment = "";

                var json = JsonConvert.SerializeObject(reply);
                try
                {
                    HttpClient client = new HttpClient();
                    var response = await client.PostAsync(ServerPath.Link + "/api/Task_API_Replyremark_create", new StringContent(json, Encoding.UTF8, "application/json"));
                    var content = await response.Content.ReadAsStringAsync();
                    BizBilling.Web.Models.getTaskremarklist res = JsonConvert.DeserializeObject<BizBilling.Web.Models.getTaskremarklist>(content);

                    // On success the server returns the whole updated remark list, which replaces
                    // the view. The typed text is cleared only then, so a failed send keeps it for
                    // a retry. A non-success response shows no alert.
                    if (res.response == "success")
                    {                  
                        ReplyListView.ItemsSource = res.taskremarklist;                    
                        replytext.Text = "";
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
            // This method never shows the overlay itself; it only hides it.
            this.popupViewSave.IsVisible = false;

        }

        //send attachment from edit
        public async void sendAttachment(string fname,string bstring)
        {
            // There is no recipient check here. btn_doument_piker makes that check before it calls
            // this method.
            if (NetworkCheck.IsInternet())
            {
                Taskworkflowremark reply = new Taskworkflowremark()
                {
                    Twrid = 0,
                    Tid = TID,
                    Suid = Convert.ToInt32(Variable.Userid)
                };
                
                reply.Ruid = mamberIdlist[personpickeractivevalue.SelectedIndex];
                reply.Remark = "";
                reply.Istext = 0;
                reply.Isattachment = 1;
                reply.Isread = 0;
                reply.Filename = fname;
                // bstring is the whole file as Base64, sent inside the JSON body, so the request
                // grows with the file size.
                reply.Attachment = bstring;

                var json = JsonConvert.SerializeObject(reply);
                try
                {
                    HttpClient client = new HttpClient();
                    var response = await client.PostAsync(ServerPath.Link + "/api/Task_API_Replyremark_create", new StringContent(json, Encoding.UTF8, "application/json"));
                    var content = await response.Content.ReadAsStringAsync();
                    BizBilling.Web.Models.getTaskremarklist res = JsonConvert.DeserializeObject<BizBilling.Web.Models.getTaskremarklist>(content);

                    if (res.response == "success")
                    {
                        ReplyListView.ItemsSource = res.taskremarklist;
                        // Attachment sends show the server's message on success; text replies do
                        // not.
                        await DisplayAlert("Alert", res.message, "OK");
                        replytext.Text = "";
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
            this.popupViewSave.IsVisible = false;

        }

        //get reply list
        public async void GetReplyList(int Tid,int showAll)
        {
            this.popupViewSave.IsVisible = true;
            if (NetworkCheck.IsInternet())
            {
                // Mobile carries the showAll flag: 0 at first load and when the checkbox is clear,
                // 1 when it is checked.
                var obj = new Loginuser()
                {
                    Uid = Convert.ToInt32(Variable.Userid),
                    Companyid = Tid,
                    Mobile = showAll,
                };
                var json = JsonConvert.SerializeObject(obj);
                try
                {
                    HttpClient client = new HttpClient();
                    var response = await client.PostAsync(ServerPath.Link + "/api/Task_API_Replyremark_view", new StringContent(json, Encoding.UTF8, "application/json"));
                    var content = await response.Content.ReadAsStringAsync();
                    BizBilling.Web.Models.getTaskremarklist res = JsonConvert.DeserializeObject<BizBilling.Web.Models.getTaskremarklist>(content);

                    // When the response is not success, the list already shown stays unchanged.
                    if (res.response == "success")
                    {
                        ReplyListView.ItemsSource = res.taskremarklist;                   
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
            this.popupViewSave.IsVisible = false;            
        }

        //title showhide
        void OnTitle(object sender, EventArgs e)
        {
            // The details section's visibility decides the state of all five sections, so they
            // always show or hide together. The button text then names the next action.
            if (!details.IsVisible)
            {
                details.IsVisible = true;
                descriptionLayout.IsVisible = true;
                AttachmentListLayout.IsVisible = true;
                ForwardedListLayout.IsVisible = true;
                btnLayout.IsVisible = true;
                btn_plus.Text = "[ HIDE ]";
            }
            else
            {
                details.IsVisible = false;
                descriptionLayout.IsVisible = false;
                AttachmentListLayout.IsVisible = false;
                ForwardedListLayout.IsVisible = false;
                btnLayout.IsVisible = false;
                btn_plus.Text = "[ SHOW ]";
            }
        }

        void OnReply(object sender, EventArgs e)
        {            
        }

        //Task Edit
        void EditBtn(object sender, EventArgs e)
        {
            // Passes the already loaded task to the edit page. PushAsync is not awaited.
            Navigation.PushAsync(new AddNewTask(ObjItemList));
        }

        //Task forwarded
        void AssignBtn(object sender, EventArgs e)
        {
           
                // Opens the forward page for this task id.
                Navigation.PushAsync(new XF_Login.Pages.AssignMaster(this.TID,false));
            
        }

        //for send reply
        void ReplyBtn(object sender, EventArgs e)
        {
            // sendReply is async void, so this handler returns before the request finishes.
            sendReply();            
        }

        // for attachmebt doc and image
        async void btn_doument_piker(object sender, EventArgs e)
        {
            // DisplayActionSheet returns "Document", "Image", "Cancel", or null if the sheet is
            // dismissed.
            string action = await DisplayActionSheet("Attachment: Send?", "Cancel", null, "Document", "Image");
            
            // This check runs after the sheet closes whatever was chosen. Picking Cancel with no
            // recipient selected still shows this alert.
            if (personpickeractivevalue.SelectedItem == null)
            {
                    await DisplayAlert("Alert", "Please select user first", "OK");
                    return;
            }
            if (action == "Document")
            {
                try
                {
                    //document 
                    var result = await CrossFilePicker.Current.PickFile();
                    if (result != null)
                    {
                        var filename = result.FileName;
                        // Reads the whole file into memory and encodes it. Base64 makes the data
                        // about four thirds of the original size.
                        string bstring = System.Convert.ToBase64String(File.ReadAllBytes(result.FilePath));
                        sendAttachment(filename, bstring);
                    }
                }
                catch (Exception)
                {
                    // Any exception from picking or reading the file, such as an unreadable
                    // FilePath, ends here.
                    await DisplayAlert("Alert", "Please select file form another file manager", "Ok");
                }
            }
            if (action == "Image")
            {
                //for pick image form gellery 
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                    return;
                }

                // PhotoSize.Small asks the media plugin to shrink the photo before it is returned.
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Small
                });
                if (file == null)
                    return;

                // Uses the last '/' segment of the path as the file name, so
                // "/storage/pics/IMG_1.jpg" becomes "IMG_1.jpg".
                string[] names = file.Path.Split('/');
                string filename = names[names.Length - 1];
                string bstring = System.Convert.ToBase64String(File.ReadAllBytes(file.Path));                
                sendAttachment(filename, bstring);
            }
        }

        public async void AttachmentItemTaped(object sender, ItemTappedEventArgs e)
        {
            // The attachment's Attachment field is opened as a link in the system's preferred
            // browser.
            await Browser.OpenAsync((e.Item as BizBillingApp.Model.Taskattachment).Attachment, BrowserLaunchMode.SystemPreferred);
            if (e.Item == null)
                return;

            //Deselect Item
            ((ListView)sender).SelectedItem = null;
        }

        public async void ChatAttachmentItemTaped(object sender, ItemTappedEventArgs e)
        {
            BizBilling.Web.Models.Taskremarklist remark = e.Item as BizBilling.Web.Models.Taskremarklist;
            // Only remarks marked as attachments open a link. Tapping a text remark just clears
            // the selection.
            if (remark.Isattachment == true)
            {
                await Browser.OpenAsync(remark.Attachment, BrowserLaunchMode.SystemPreferred);
            }
            if (e.Item == null)
                return;

            //Deselect Item
            ((ListView)sender).SelectedItem = null;
        }

    }
}
