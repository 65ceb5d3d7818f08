/*
 * Shows a filterable list of tasks fetched from the server. Four string fields hold the filter
 * state: the picker handlers update them, and GetTaskList packs them with the date range into a
 * Loginuser body, posts it, and binds the reply to the list view. Both constructors fetch once and
 * wire pull-to-refresh to that same fetch; the second constructor seeds status and priority from
 * its arguments. Tapping a task opens its TaskView.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using BizBillingApp.JsonModel;
using BizBillingApp.Model;
using BizBillingApp.Models;
using BizBillingApp.Utils;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BizBillingApp.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TaskList : ContentPage
	{
        /// <summary>
        /// Filter state sent with every fetch; priority and status are numeric codes kept as
        /// strings, and "4" is the status code for all tasks.
        /// </summary>
        string data = "dates";
        string type = "All";
        string priority = "0";
        string status = "4";
        public TaskList()
		{
			InitializeComponent();
            // The default window covers the seven days up to the end picker's date.
            startDatePicker.Date = endDatePicker.Date.AddDays(-7);
            createdPicker.SelectedIndex = 0;
            priorityPicker.SelectedIndex = 0;
            statusPicker.SelectedIndex = 0;
            GetTaskList();
            // GetTaskList is async void and returns at its first await, so the refresh spinner is
            // cleared almost at once while popupView covers the rest of the wait.
            taskItemListView.RefreshCommand = new Command(() => {
                GetTaskList();
                taskItemListView.IsRefreshing = false;
            });
        }

        public TaskList(string statusCode, string priorityCode)
        {
            InitializeComponent();
            startDatePicker.Date = endDatePicker.Date.AddDays(-7);
            priority = priorityCode;
            status = statusCode;
            // This fetch starts before createdPicker is reset to index 0, but type is still its
            // default "All": the XAML SelectedIndex of 1 is dropped while the picker has no items.
            GetTaskList();
            createdPicker.SelectedIndex = 0;
            taskItemListView.RefreshCommand = new Command(() => {
                GetTaskList();
                taskItemListView.IsRefreshing = false;
            });
        }

        public void AddBtuClicked(object sender, EventArgs e)
        {
           
        }


        public void Filter_Clicked(object sender, EventArgs e)
        {
            // Each time the popup opens, data is reset to "dates".
            data = "dates";
            filterPopupView.IsVisible = true;
        }

        public void OnDismiss(object sender, EventArgs e)
        {
            // Hiding without fetching leaves any picker changes stored in the fields, so the next
            // fetch still uses them.
            filterPopupView.IsVisible = false;
        }

        public void OnApply(object sender, EventArgs e)
        {
            filterPopupView.IsVisible = false;
            GetTaskList();
        }

        public void taskItemTaped(Object sender, ItemTappedEventArgs e)
        {
            Navigation.PushAsync(new TaskView((e.Item as TaskMasterList).Tid));
            if (e.Item == null)
                return;
            
            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// The popupView overlay stays up for the whole call and is hidden at the end on every
        /// path, whether the call succeeds, fails or finds no network.
        /// </summary>
        public async void GetTaskList()
        {
            popupView.IsVisible = true;
            if (NetworkCheck.IsInternet())
            {
                // Filter values travel in unrelated Loginuser properties: data goes in Name, type
                // in Ssoid, priority in City and status in Fathersname.
                Loginuser user = new Loginuser()
                {
                    Companyid = Variable.CompId,
                    Uid = Convert.ToInt32(Variable.Userid),
                    Name = data,
                    Ssoid = type,
                    City = priority,
                    Fathersname = status,
                    Createdate = this.startDatePicker.Date,
                    Lastupdatedate = this.endDatePicker.Date
                };
                string json = JsonConvert.SerializeObject(user);
                try
                {
                    HttpClient client = new HttpClient();
                    var response = await client.PostAsync(ServerPath.Link + "/api/Task_API_List",
                                              new StringContent(json, Encoding.UTF8, "application/json"));

                    string result = await response.Content.ReadAsStringAsync();
                    getTaskMasterList tasks = JsonConvert.DeserializeObject<getTaskMasterList>(result);
                    // A reply that cannot be parsed, or has no list, throws here and is caught
                    // below, leaving the previous items on screen.
                    this.taskItemListView.ItemsSource = tasks.TaskMasterList;
                    // The title shows the count, so a reply with five tasks reads "Task List(5)".
                    Title = "Task List(" +tasks.TaskMasterList.Count.ToString() + ")";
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
        void createdPicker_slectedIntexChanged(object sender, EventArgs e)
        {
            type = createdPicker.SelectedItem.ToString();
        }
        void PriorityPicker_slectedIntexChanged(object sender, EventArgs e)
        {
            // The priority code is the picker position itself, so the third entry sends "2".
            priority = Convert.ToString(priorityPicker.SelectedIndex);
         }

        void StatusPicker_slectedIntexChanged(object sender, EventArgs e)
        {
            // Labels map to codes as Total 4, Completed 1, Processing 0 and Pending 2; any other
            // label keeps the previous status.
            string select = statusPicker.SelectedItem.ToString();
            if(select == "Total")
            {
                status = "4";
            }else if(select == "Completed")
            {
                status = "1";
            }
            else if (select == "Processing")
            {
                status = "0";
            }
            else if (select == "Pending")
            {
                status = "2";
            }
            
        }


    }
}
