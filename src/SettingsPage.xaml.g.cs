namespace MTGLifeScoreboard
{
    public partial class SettingsPage : global::Xamarin.Forms.ContentPage
    {
        private global::Xamarin.Forms.Label defaultLifeLabel;
        private global::Xamarin.Forms.Label defaultLifeMinus;
        private global::Xamarin.Forms.Label defaultLifeCount;
        private global::Xamarin.Forms.Label defaultLifePlus;
        private global::Xamarin.Forms.Label defaultEnergyLabel;
        private global::Xamarin.Forms.Label defaultEnergyMinus;
        private global::Xamarin.Forms.Label defaultEnergyCount;
        private global::Xamarin.Forms.Label defaultEnergyPlus;
        private global::Xamarin.Forms.Label defaultPoisonLabel;
        private global::Xamarin.Forms.Label defaultPoisonMinus;
        private global::Xamarin.Forms.Label defaultPoisonCount;
        private global::Xamarin.Forms.Label defaultPoisonPlus;
        private global::Xamarin.Forms.Label defaultPlanewLabel;
        private global::Xamarin.Forms.Label defaultPlanewMinus;
        private global::Xamarin.Forms.Label defaultPlanewCount;
        private global::Xamarin.Forms.Label defaultPlanewPlus;
        private global::Xamarin.Forms.Entry player1Name;
        private global::Xamarin.Forms.Entry player2Name;
        private global::Xamarin.Forms.Entry player3Name;
        private global::Xamarin.Forms.Entry player4Name;
        private global::Xamarin.Forms.Image resetButton;
        private global::Xamarin.Forms.Image SaveButton;
        private global::Xamarin.Forms.Image SettingsButton;

        private void InitializeComponent()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::MTGLifeScoreboard.SettingsPage));
            defaultLifeLabel = this.FindByName<global::Xamarin.Forms.Label>("defaultLifeLabel");
            defaultLifeMinus = this.FindByName<global::Xamarin.Forms.Label>("defaultLifeMinus");
            defaultLifeCount = this.FindByName<global::Xamarin.Forms.Label>("defaultLifeCount");
            defaultLifePlus = this.FindByName<global::Xamarin.Forms.Label>("defaultLifePlus");
            defaultEnergyLabel = this.FindByName<global::Xamarin.Forms.Label>("defaultEnergyLabel");
            defaultEnergyMinus = this.FindByName<global::Xamarin.Forms.Label>("defaultEnergyMinus");
            defaultEnergyCount = this.FindByName<global::Xamarin.Forms.Label>("defaultEnergyCount");
            defaultEnergyPlus = this.FindByName<global::Xamarin.Forms.Label>("defaultEnergyPlus");
            defaultPoisonLabel = this.FindByName<global::Xamarin.Forms.Label>("defaultPoisonLabel");
            defaultPoisonMinus = this.FindByName<global::Xamarin.Forms.Label>("defaultPoisonMinus");
            defaultPoisonCount = this.FindByName<global::Xamarin.Forms.Label>("defaultPoisonCount");
            defaultPoisonPlus = this.FindByName<global::Xamarin.Forms.Label>("defaultPoisonPlus");
            defaultPlanewLabel = this.FindByName<global::Xamarin.Forms.Label>("defaultPlanewLabel");
            defaultPlanewMinus = this.FindByName<global::Xamarin.Forms.Label>("defaultPlanewMinus");
            defaultPlanewCount = this.FindByName<global::Xamarin.Forms.Label>("defaultPlanewCount");
            defaultPlanewPlus = this.FindByName<global::Xamarin.Forms.Label>("defaultPlanewPlus");
            player1Name = this.FindByName<global::Xamarin.Forms.Entry>("player1Name");
            player2Name = this.FindByName<global::Xamarin.Forms.Entry>("player2Name");
            player3Name = this.FindByName<global::Xamarin.Forms.Entry>("player3Name");
            player4Name = this.FindByName<global::Xamarin.Forms.Entry>("player4Name");
            resetButton = this.FindByName<global::Xamarin.Forms.Image>("resetButton");
            SaveButton = this.FindByName<global::Xamarin.Forms.Image>("SaveButton");
            SettingsButton = this.FindByName<global::Xamarin.Forms.Image>("SettingsButton");
        }
    }
}
