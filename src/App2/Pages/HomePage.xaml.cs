/*
 * Runs the task dashboard page. On construction it checks the stored login state and copies the
 * saved company, user and role values into shared static settings and into a request object. It
 * then fetches master lists and dashboard counts from the server, POSTing the request object as
 * JSON and keeping that JSON string in a shared field. The two pickers rewrite the request's Name
 * and Ssoid and refetch. Count labels are filled from the dashboard response, tapping a group
 * header shows only that group's detail layout, and tapping a count opens a task list filtered by
 * a status and priority pair.
 */
using System;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF_Login.Pages;

namespace App2.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        private String userInfo;


        /// <summary>
        /// JSON body of the most recent request. GetMasterDetails and GetDashboard overwrite it,
        /// and Notification_Clicked sends whatever it holds at that moment, so it is null until one
        /// of those two has run.
        /// </summary>
        private String userdata;

        /// <summary>
        /// Last dashboard response. It stays null until a dashboard call returns a non-empty body,
        /// and it is handed to NotificationList as it stands.
        /// </summary>
        private BizBilling.Web.Models.getDashboard dashboardData;

        /// <summary>
        /// Shared request state. Every server call here serializes this object, so a change made by
        /// a picker handler takes effect on the next call.
        /// </summary>
        BizBillingApp.Model.Loginuser dashboardRequest = new BizBillingApp.Model.Loginuser();

        private DateTime currentDataTime = DateTime.Now;

        public HomePage()
        {
            

            // Without a stored Login entry the page replaces the app's main page with the login
            // screen and returns before any server call is made.
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("Login"))
            {
                // Only the exact value "success" copies the saved ids. Any other value leaves the
                // static settings and request fields as they were, but the page still loads and
                // requests the dashboard.
                if (Application.Current.Properties["Login"].ToString() == "success")
                {
                    BizBillingApp.Utils.Variable.CompId = System.Convert.ToInt32(Application.Current.Properties["CompId"]);
                    BizBillingApp.Utils.Variable.Userid = System.Convert.ToString(Application.Current.Properties["Userid"]);
                    BizBillingApp.Utils.Variable.LRid = System.Convert.ToString(Application.Current.Properties["RoleId"]);
                    BizBillingApp.Utils.Variable.LRName = System.Convert.ToString(Application.Current.Properties["RoleName"]);
                    dashboardRequest.Companyid = System.Convert.ToInt32(Application.Current.Properties["CompId"]);
                    dashboardRequest.Uid = System.Convert.ToInt32(Application.Current.Properties["Userid"]);
                    // The request starts with "This Week" and "All". The picker handlers later
                    // replace both with the pickers' selected items.
                    dashboardRequest.Name = "This Week";
                    dashboardRequest.Ssoid = "All";

                }
                // Any exception from loading the XAML or preselecting the pickers is swallowed, so
                // the constructor still goes on to the server calls.
                try
                {
                    InitializeComponent();
                    createdPicker.SelectedIndex = 0;
                    dataPicker.SelectedIndex = 1;
                }
                catch
                {
                }
            }
            else
            {
                Application.Current.MainPage = new LoginPage();
                return;
            }


            try
            {
                // The master lists are static, so they are fetched only while the priority name
                // list is empty. After a successful load, later instances skip this call.
                if (BizBillingApp.Utils.Variable.priorityNameList.Count == 0)
                {
                    GetMasterDetails();

                }

                // Both methods are async void, so the dashboard request starts without waiting for
                // the master details, and the two run side by side. Exceptions raised inside them
                // are not delivered to this catch; each method shows its own alerts.
                GetDashboard();
            }
            catch
            {
                DisplayAlert("JSONParsing", "No network is available.", "Ok");
            }


		}
        
        private void NewTask_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BizBillingApp.Pages.AddNewTask());
        }

        private void REPORTBtn(object sender, EventArgs e)
        {
            // Opens the task list through its parameterless constructor, so no status or priority
            // pair is passed.
            Navigation.PushAsync(new BizBillingApp.Pages.TaskList());
        }


        private void TimePicker_slectedIntexChanged(object sender, EventArgs e)
        {
            // Only "One Month" assigns data; any other selection leaves its earlier value in
            // place.
            if (System.Convert.ToString(createdPicker.SelectedItem) == "One Month")
            {
                data = "One Month";
            }

            // Both fields are read from both pickers whichever one changed, so the request always
            // matches the two current selections. Name comes from dataPicker and Ssoid from
            // createdPicker.
            dashboardRequest.Name = System.Convert.ToString(dataPicker.SelectedItem);
            dashboardRequest.Ssoid = System.Convert.ToString(createdPicker.SelectedItem);

            GetDashboard();




        }


        /// <summary>
        /// Does the same refresh as the time picker handler, and also records the created-picker
        /// choice in createdtype before refetching.
        /// </summary>
        private void CreatedPicker_slectedIntexChanged(object sender, EventArgs e)
        {

            createdtype = System.Convert.ToString(createdPicker.SelectedItem);
            dashboardRequest.Name = System.Convert.ToString(dataPicker.SelectedItem);
            dashboardRequest.Ssoid = System.Convert.ToString(createdPicker.SelectedItem);

            GetDashboard();

        }



        /// <summary>
        /// The twelve count handlers differ only in the pair passed to TaskList. The first value is
        /// fixed per group: "4" for total, "0" for processing, "1" for completed and "2" for
        /// pending. The second is "1", "2" or "3" for the High, Normal and Low handlers. For
        /// example, OnCompletedLowClick opens TaskList("1", "3").
        /// </summary>
        void OnTotalHightClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BizBillingApp.Pages.TaskList("4", "1"));
        }


        void OnTotalNormalClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BizBillingApp.Pages.TaskList("4", "2"));
        }

        void OnTotalLowClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BizBillingApp.Pages.TaskList("4", "3"));
        }

        void OnProcessingHightClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BizBillingApp.Pages.TaskList("0", "1"));
        }


        void OnProcessingNormalClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BizBillingApp.Pages.TaskList("0", "2"));
        }


        void OnProcessingLowClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BizBillingApp.Pages.TaskList("0", "3"));
        }


        void OnCompletedHightClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BizBillingApp.Pages.TaskList("1", "1"));
        }


        void OnCompletedNormalClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BizBillingApp.Pages.TaskList("1", "2"));
        }


        void OnCompletedLowClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BizBillingApp.Pages.TaskList("1", "3"));
        }


        void OnPenddingHightClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BizBillingApp.Pages.TaskList("2", "1"));
        }


        void OnPenddingNormalClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BizBillingApp.Pages.TaskList("2", "2"));
        }


        void OnPenddingLowClick(object sender, EventArgs e)
        {
            Navigation.PushAsync(new BizBillingApp.Pages.TaskList("2", "3"));
        }



        /// <summary>
        /// Posts the last request body to the notification read endpoint and ignores the response.
        /// If userdata is still null, building the StringContent throws, and the catch shows the
        /// server error alert.
        /// </summary>
        public async void Notification_Clicked(object sender, EventArgs e)
        {
            if (BizBillingApp.JsonModel.NetworkCheck.IsInternet())
            {
                try
                {
                    HttpClient client = new HttpClient();
                    var response = await client.PostAsync(BizBillingApp.Utils.ServerPath.Link + "/api/Notification_API_Read", new StringContent(userdata, Encoding.UTF8, "application/json"));
                    var result = await response.Content.ReadAsStringAsync();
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

            // Navigation happens after every branch: success, server error or no network.
            // NotificationList receives dashboardData even if it is still null.
            await Navigation.PushAsync(new BizBillingApp.Pages.NotificationList(dashboardData));
            
          

        }


    


        /// <summary>
        /// Fetches priority and task-subject masters and stores them in static settings shared with
        /// other pages. The body sent is the serialized dashboard request, not a separate request
        /// type.
        /// </summary>
        public async void GetMasterDetails()
        {

            userdata = Newtonsoft.Json.JsonConvert.SerializeObject(dashboardRequest);
            if (BizBillingApp.JsonModel.NetworkCheck.IsInternet())
            {
                try
                {
                    HttpClient client = new HttpClient();
                    var response = await client.PostAsync(BizBillingApp.Utils.ServerPath.Link + "/api/Master_API_List", new StringContent(userdata, Encoding.UTF8, "application/json"));
                    var result = await response.Content.ReadAsStringAsync();

                    // An empty body leaves every static list unchanged, and no alert is shown.
                    if (result != "")
                    {
                        BizBilling.Web.Models.getMasterDetails masterDetails = Newtonsoft.Json.JsonConvert.DeserializeObject<BizBilling.Web.Models.getMasterDetails>(result);

                        BizBillingApp.Utils.Variable.priorityMaster = masterDetails.PriorityMaster;
                        BizBillingApp.Utils.Variable.TaskSubjectList = masterDetails.TaskSubjectMaster;

                        // Names and ids are filled as parallel lists, so index i in
                        // priorityNameList and index i in priorityIDList describe the same
                        // priority. Clearing both before refilling keeps them the same length. The
                        // task-subject pair below follows the same rule.
                        BizBillingApp.Utils.Variable.priorityNameList.Clear();
                        BizBillingApp.Utils.Variable.priorityIDList.Clear();
                        for (int i=0;i< masterDetails.PriorityMaster.Count;i++)
                        {
                            BizBillingApp.Utils.Variable.priorityNameList.Add(masterDetails.PriorityMaster[i].Priorityname);
                            BizBillingApp.Utils.Variable.priorityIDList.Add(masterDetails.PriorityMaster[i].Priorityid);
                        }


                        BizBillingApp.Utils.Variable.tsNameList.Clear();
                        BizBillingApp.Utils.Variable.tsIDList.Clear();
                        for (int i = 0; i < masterDetails.TaskSubjectMaster.Count; i++)
                        {
                            BizBillingApp.Utils.Variable.tsNameList.Add(masterDetails.TaskSubjectMaster[i].Tasksubjectname);
                            BizBillingApp.Utils.Variable.tsIDList.Add(masterDetails.TaskSubjectMaster[i].Tsid);
                        }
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

        /// <summary>
        /// Shows a busy overlay, posts the current request, and copies sixteen counts into the
        /// labels: one total plus High, Normal and Low for each of four groups.
        /// </summary>
        public async void GetDashboard()
        {

            // Reserializing here means the request reflects any picker change made since the
            // previous call.
            userdata = Newtonsoft.Json.JsonConvert.SerializeObject(dashboardRequest);

            // The overlay is shown before the network check, so it also appears briefly when no
            // network is available.
            popupView.IsVisible = true;

            if (BizBillingApp.JsonModel.NetworkCheck.IsInternet())
            {
                try
                {
                    HttpClient client = new HttpClient();
                    var response = await client.PostAsync(BizBillingApp.Utils.ServerPath.Link + "/api/Dashboard_API_List", new StringContent(userdata, Encoding.UTF8, "application/json"));
                    var result = await response.Content.ReadAsStringAsync();

                    if (result != "")
                    {
                        dashboardData = new BizBilling.Web.Models.getDashboard();
                        dashboardData = Newtonsoft.Json.JsonConvert.DeserializeObject<BizBilling.Web.Models.getDashboard>(result);

                        // Each label shows its count as text. For example, a response whose
                        // Dashboard.TaskTotal is 12 and TaskTotalH is 5 sets totaltaskt to "12"
                        // and totaltaskHigh to "5". A null Dashboard throws on this first line,
                        // and the catch shows the server error alert.
                        totaltaskt.Text = System.Convert.ToString(dashboardData.Dashboard.TaskTotal);
                        totaltaskHigh.Text = System.Convert.ToString(dashboardData.Dashboard.TaskTotalH);
                        totaltaskNormal.Text = System.Convert.ToString(dashboardData.Dashboard.TaskTotalN);
                        totaltaskLow.Text = System.Convert.ToString(dashboardData.Dashboard.TaskTotalL);

                        totalprocesst.Text = System.Convert.ToString(dashboardData.Dashboard.TaskProcess);
                        processingtaskHigh.Text = System.Convert.ToString(dashboardData.Dashboard.TaskProcessH);
                        processingtaskNormal.Text = System.Convert.ToString(dashboardData.Dashboard.TaskProcessN);
                        processingtaskLow.Text = System.Convert.ToString(dashboardData.Dashboard.TaskProcessL);

                        totalcomplatedt.Text = System.Convert.ToString(dashboardData.Dashboard.TaskCompleted);
                        compltedtaskHigh.Text = System.Convert.ToString(dashboardData.Dashboard.TaskCompletedH);
                        compltedtaskNormal.Text = System.Convert.ToString(dashboardData.Dashboard.TaskCompletedN);
                        compltedtaskLow.Text = System.Convert.ToString(dashboardData.Dashboard.TaskCompletedL);

                        taskpanddingt.Text = System.Convert.ToString(dashboardData.Dashboard.TaskPending);
                        penddingHigh.Text = System.Convert.ToString(dashboardData.Dashboard.TaskPendingH);
                        penddingNormal.Text = System.Convert.ToString(dashboardData.Dashboard.TaskPendingN);
                        penddingLow.Text = System.Convert.ToString(dashboardData.Dashboard.TaskPendingL);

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
            // Hidden only after any alert has been dismissed, because every branch above awaits
            // its DisplayAlert.
            popupView.IsVisible = false;

        }

        /// <summary>
        /// Hides the other three group layouts and toggles this one, so at most one group layout is
        /// visible at a time. Tapping the same header again collapses it. For example, with the
        /// processing layout open, tapping total closes processing and opens total; tapping total
        /// again leaves all four closed.
        /// </summary>
        void OnTotalTask(object sender, EventArgs e)
        {
            penddinlayout.IsVisible = false;
            completedlayout.IsVisible = false;
            processinglayout.IsVisible = false;
            if (!totaltasklayout.IsVisible)
            {
                totaltasklayout.IsVisible = true;
            }
            else
            {
                totaltasklayout.IsVisible = false;
            }
        }

        /// <summary>
        /// Same toggle rule as OnTotalTask, applied to the processing layout.
        /// </summary>
        void OnProcessing(object sender, EventArgs e)
        {
            penddinlayout.IsVisible = false;
            completedlayout.IsVisible = false;
            totaltasklayout.IsVisible = false;
            if (!processinglayout.IsVisible)
            {
                processinglayout.IsVisible = true;
            }
            else
            {
                processinglayout.IsVisible = false;
            }
        }

        /// <summary>
        /// Same toggle rule, applied to the completed layout.
        /// </summary>
        void OnComleted(object sender, EventArgs e)
        {
            penddinlayout.IsVisible = false;
            totaltasklayout.IsVisible = false;
            processinglayout.IsVisible = false;

            if (!completedlayout.IsVisible)
            {
                completedlayout.IsVisible = true;
            }
            else
            {
                completedlayout.IsVisible = false;
            }
        }


        /// <summary>
        /// Same toggle rule, applied to the pending layout.
        /// </summary>
        void OnPendding(object sender, EventArgs e)
        {
            totaltasklayout.IsVisible = false;
            completedlayout.IsVisible = false;
            processinglayout.IsVisible = false;

            if (!penddinlayout.IsVisible)
            {
                penddinlayout.IsVisible = true;
            }
            else
            {
                penddinlayout.IsVisible = false;
            }

        }






    }
}
