/*
 * Builds the menu pane of a master-detail layout: the constructor binds a nested view model
 * holding fixed menu entries, exposes the XAML list through a public field, and fills the header
 * labels from stored application properties after a successful login.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MasterDetailPage1Master : ContentPage
	{
		public ListView ListView;

		public MasterDetailPage1Master()
		{
			InitializeComponent();

			BindingContext = new MasterDetailPage1MasterViewModel();
			// The named XAML element only exists after InitializeComponent, so this assignment
			// must stay below that call.
			ListView = MenuItemsListView;
			// ContainsKey runs first so the indexer never reads a missing "Login" key; the
			// "CompName" and "Name" reads below expect those keys whenever Login is "success".
			if(Application.Current.Properties.ContainsKey("Login") && Application.Current.Properties["Login"].ToString() == "success")
            {
				headerTitle.Text= Application.Current.Properties["CompName"].ToString();
				headername.Text = Application.Current.Properties["Name"].ToString();
            }
			
		}

		class MasterDetailPage1MasterViewModel : System.ComponentModel.INotifyPropertyChanged
		{
			public System.Collections.ObjectModel.ObservableCollection<MasterDetailPage1MenuItem> MenuItems { get; set; }
			
			public MasterDetailPage1MasterViewModel()
			{
				MenuItems = new System.Collections.ObjectModel.ObservableCollection<MasterDetailPage1MenuItem>(new[]
				{
					new MasterDetailPage1MenuItem { Id = 0, Title = "Dashboard" , SourceIcon="home_icon.png"},
					new MasterDetailPage1MenuItem { Id = 1, Title = "New Task", SourceIcon="expensereport_icon.png" },
					new MasterDetailPage1MenuItem { Id = 2, Title = "Report", SourceIcon="estimate_icon.png" },
					new MasterDetailPage1MenuItem { Id = 1, Title = "Group", SourceIcon="customer_icon.png" },
					new MasterDetailPage1MenuItem { Id = 3, Title = "Logout", SourceIcon="logout_icon.png" },
				});
			}
			
			#region INotifyPropertyChanged Implementation
			public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
			/// <summary>
			/// CallerMemberName supplies the calling property's name, and the null check skips
			/// raising when nothing has subscribed.
			/// </summary>
			void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
			{
				if (PropertyChanged == null)
					return;
				
				PropertyChanged.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
			#endregion
		}

        private void onProfileClicked(object sender, System.EventArgs e)
        {
            
		

        }
    }
}
