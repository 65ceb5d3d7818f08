/*
 * Hosts the app's side-menu shell: it shows the home page at start, then swaps the detail pane
 * when a menu entry is picked. A shared page field carries the chosen page from the title checks
 * to the navigation step. Logout clears the stored session keys and replaces the whole app root.
 * The back button asks before ending the process.
 */
using App2.Pages;
using BizBillingApp.Pages;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF_Login.Pages;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailPage1 : MasterDetailPage
    {
        /// <summary>
        /// Holds the page chosen by the last selection; a title matching none of the checks below
        /// reuses it.
        /// </summary>
        Page page;
        public MasterDetailPage1()
        {
            InitializeComponent();
            MasterPage.ListView.ItemSelected += ListView_ItemSelected;
            Detail = new NavigationPage(new HomePage());
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            // Handle null (no selection) case
            this.MasterPage.ListView.SelectedItem = null;
            // Clearing the selection above raises this event again with a null item, which the
            // check below ends; clearing also lets the same entry be tapped again.
            var item = e.SelectedItem as MasterDetailPage1MenuItem;
            if (item == null)
            {
                return;
            }
            else
            {
                if (item.Title == "Dashboard")
                {
                    page = new HomePage();
                }
                if (item.Title == "New Task")
                {
                    page = new AddNewTask();
                }
                if (item.Title == "Group")
                {
                    page = new GroupList();
                }
                if (item.Title == "Report")
                {
                    page = new TaskList();
                }
                if(item.Title == "Logout")
                {
                    // Without a stored "Login" key, logout just returns and stays on the current
                    // page.
                    if (Application.Current.Properties.ContainsKey("Login"))
                    {
                        Application.Current.Properties.Remove("Login");
                        Application.Current.Properties.Remove("CompName");
                        Application.Current.Properties.Remove("CompId");

                        Application.Current.Properties.Remove("Userid");
                        Application.Current.Properties.Remove("Name");
                        // Replacing MainPage drops this menu page entirely, not just the detail
                        // pane.
                        Application.Current.MainPage = new LoginPage();
                    }

                    return;
                }
                page.Title = item.Title;

                Detail = new NavigationPage(page);
                // Closes the menu once the new detail is shown.
                IsPresented = false;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Making use of BeginInvokeOnMainThread
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await DisplayAlert("Exit!", "Do you want to exit?", "Yes", "No"))
                {
                    var currentProcess = Process.GetCurrentProcess();
                    currentProcess.Kill();
                }

            });
            // Returning true stops the default back action, so the app stays open unless the
            // dialog is confirmed.
            return true;
        }
    }
}
