/*
 * Page that lists the notifications from the dashboard data given to its constructor.
 */
namespace BizBillingApp.Pages {
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	
	
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class NotificationList : global::Xamarin.Forms.ContentPage {
		
		public NotificationList (BizBilling.Web.Models.getDashboard dashboardData)
		{
			this.InitializeComponent ();
			// InitializeComponent must run first because it creates this list view; a null
			// dashboardData throws here.
			this.notificationItemListView.ItemsSource = dashboardData.Notification;
		}
	}
}
