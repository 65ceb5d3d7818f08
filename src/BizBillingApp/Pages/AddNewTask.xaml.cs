/*
 * Lets a user create a task or edit an existing one, then sends it as JSON to a server API. The
 * parameterless constructor sets up an empty form, while the other fills the form from a loaded
 * task and switches the page into update mode through isupdate and TID. Button_Clicked checks the
 * form and builds a Taskmaster, turning picker positions into ids through the parallel lists in
 * Variable. It then posts to the edit or create endpoint. On success an update replaces the main
 * page, and a create opens the image upload page for the saved task.
 */
using System;
using System.Text;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BizBillingApp.Utils;
using Syncfusion.SfImageEditor.XForms;

using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BizBillingApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddNewTask : ContentPage
    {
        bool isupdate;
        /// <summary>
        /// Maps the status picker's selected index to the Iscompleted value that is sent; for
        /// example, index 0 sends 1 and index 1 sends 0.
        /// </summary>
        int[] statusId = new int[] { 1, 0, 2 };
        /// <summary>
        /// Choices for the duration picker; the chosen value itself, not its index, becomes
        /// Durationindays.
        /// </summary>
        int[] days = new int[] { 1, 3, 5, 7, 10, 15 };
        /// <summary>
        /// Id of the task being edited; it is read only in update mode.
        /// </summary>
        int TID;

        public AddNewTask()
        {
            InitializeComponent();
            subjectpickeractivevalue.ItemsSource = Variable.tsNameList;
            prioritypickeractivevalue.ItemsSource = Variable.priorityNameList;
            // Starts a new task with the third priority and a one-day duration already selected.
            prioritypickeractivevalue.SelectedIndex = 2;
            daypickeractivevalue.ItemsSource = days;
            daypickeractivevalue.SelectedIndex = 0;
            Title = "Add New Task";
        }

        
        public AddNewTask(Model.getTaskSinglefull ObjItemList)
        {
            InitializeComponent();
            isupdate = true;
            statusLayout.IsVisible = true;
            subjectpickeractivevalue.ItemsSource = Variable.tsNameList;
            prioritypickeractivevalue.ItemsSource = Variable.priorityNameList;
            daypickeractivevalue.ItemsSource = days;
            // Every field is read from the first entry of TaskSinglefull, so that list must hold
            // at least one task.
            statuspickeractivevalue.SelectedItem = ObjItemList.TaskSinglefull[0].TStatus;
            Title = "Update Task";
            btn_save.Text = "UPDATE";
            TID = ObjItemList.TaskSinglefull[0].Tid;
            
            entertasktitle.Text = ObjItemList.TaskSinglefull[0].Title;
            subjectpickeractivevalue.SelectedItem = ObjItemList.TaskSinglefull[0].Tasksubjectname;
            // The stored duration shows as selected only if it equals one of the values in days.
            daypickeractivevalue.SelectedItem = ObjItemList.TaskSinglefull[0].Durationindays;
            description.Text = ObjItemList.TaskSinglefull[0].Description;
            prioritypickeractivevalue.SelectedItem = ObjItemList.TaskSinglefull[0].Priorityname;
        }

        /// <summary>
        /// Both branches do the same thing: they pop this page off the navigation stack.
        /// </summary>
        private void ExitBtn(object sender, EventArgs e)
        {
            if (isupdate == true)
            {
                Navigation.PopAsync();
            }
            else
            {
                Navigation.PopAsync();
            }
        }

        

        private async void Button_Clicked(object sender, EventArgs e)
        {
           
            //validation
            Resultvalidation result = BizBillingApp.Utils.Validation.NotEnptyvalidation(entertasktitle.Text, true);

            if (result.flag == false)
            {
                await DisplayAlert("Alert", result.message, "OK");
                entertasktitle.Focus();
                return;
            }
            result = BizBillingApp.Utils.Validation.NotEnptyvalidation(description.Text, true);
            if (result.flag == false)
            {
                await DisplayAlert("Alert", result.message, "OK");
                description.Focus();
                return;
            }
            // The subject and priority checks also guard the index lookups below, which need a
            // selection.
            if (subjectpickeractivevalue.SelectedItem == null)
            {
                await DisplayAlert("Alert", "Please Select Subject", "OK");
                return;
            }
            if (prioritypickeractivevalue.SelectedItem == null)
            {
                await DisplayAlert("Alert", "Please Select Priority", "OK");
                return;
            }
            
            BizBilling.Web.Models.Taskmaster objTaskmaster = new BizBilling.Web.Models.Taskmaster();
            if (isupdate == true)
            {
                objTaskmaster.Tid = TID;
                // Example: if the status picker is at index 2, Iscompleted is sent as 2.
                objTaskmaster.Iscompleted = statusId[statuspickeractivevalue.SelectedIndex];
            }
            else
            {
                objTaskmaster.Tid = 0;
                objTaskmaster.Iscompleted = 0;
            }
            objTaskmaster.Createdate = DateTime.Now;
            // tsIDList runs parallel to tsNameList, so the subject picker's position selects the
            // id at the same position; priorityIDList works the same way with priorityNameList.
            objTaskmaster.Tsid = Variable.tsIDList[subjectpickeractivevalue.SelectedIndex];
            objTaskmaster.Uid = Convert.ToInt32(Variable.Userid);
            objTaskmaster.Durationindays = Convert.ToInt16(daypickeractivevalue.SelectedItem);
            objTaskmaster.Priorityid = Variable.priorityIDList[prioritypickeractivevalue.SelectedIndex];
            objTaskmaster.Description = description.Text;
            objTaskmaster.Companyid = Variable.CompId;
            objTaskmaster.Title = entertasktitle.Text;

            var content = JsonConvert.SerializeObject(objTaskmaster);
            var client = new HttpClient();
            string responseJson = "";
            try
            {
                if (isupdate == true)
                {
                    // The body is read whatever the HTTP status is; the JSON "response" field
                    // decides success, not the status code.
                    responseJson = await (await client.PostAsync(ServerPath.Link + "/api/Task_API_Edit", new StringContent(content, Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();    // edit
                }
                else
                {
                    responseJson = await (await client.PostAsync(ServerPath.Link + "/api/Task_API_Create", new StringContent(content, Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();  // create
                }
           

            

                BizBilling.Web.Models.getTaskMaster savedTask = JsonConvert.DeserializeObject<BizBilling.Web.Models.getTaskMaster>(responseJson);
                string response = savedTask.response;
            
                if (response == "success")
                {
                    if (isupdate == true)
                    {

                        // Setting a new MainPage drops the whole navigation stack rather than
                        // popping back.
                        Application.Current.MainPage = new App2.MasterDetailPage1();

                    }
                    else
                    {
                        // The saved task's Tid comes from the server reply and is passed twice,
                        // together with its title.
                        await Navigation.PushAsync(new UploadImageNewTask(savedTask.Taskmaster.Tid, savedTask.Taskmaster.Title, savedTask.Taskmaster.Tid));
                    }

                }
                else
                {
                    await DisplayAlert("Alert", response, "Ok");
                }
            }
            catch
            {
                // Any failure in the post, the read or deserializing ends here with this single
                // message.
                await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
            }

        }
    }
}
