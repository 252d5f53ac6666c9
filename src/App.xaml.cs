using Xamarin.Forms;

namespace MTGLifeScoreboard
{
	public partial class App : Application
	{
		public App()
		{
			// Loads App.xaml into this instance before MainPage is created.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(App));

			// The menu, in a navigation page that the other pages push on and pop off
			MainPage = new NavigationPage(new MainPage());
		}
	}
}
