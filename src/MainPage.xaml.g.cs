namespace MTGLifeScoreboard
{
    public partial class MainPage : global::Xamarin.Forms.ContentPage
    {
        private global::Xamarin.Forms.Button resumeGameButton;
        private global::Xamarin.Forms.Button startGameButton;
        private global::Xamarin.Forms.Button settingsButton;
        private global::Xamarin.Forms.Button historyButton;
        private global::Xamarin.Forms.Button rateButton;
        private global::Xamarin.Forms.Button p1Button;
        private global::Xamarin.Forms.Button p2Button;
        private global::Xamarin.Forms.Button p3Button;
        private global::Xamarin.Forms.Button p4Button;
        private global::Xamarin.Forms.Image energyButtonImg;
        private global::Xamarin.Forms.Button energyButton;
        private global::Xamarin.Forms.Image poisonButtonImg;
        private global::Xamarin.Forms.Button poisonButton;
        private global::Xamarin.Forms.Image planewButtonImg;
        private global::Xamarin.Forms.Button planewButton;
        private global::Xamarin.Forms.Grid rateMeGrid;
        private global::Xamarin.Forms.BoxView topLine;
        private global::Xamarin.Forms.BoxView bottomLine;
        private global::Xamarin.Forms.BoxView leftLine;
        private global::Xamarin.Forms.BoxView rightLine;
        private global::Xamarin.Forms.FlexLayout rateMeLayout;
        private global::Xamarin.Forms.Label rateMeLbl;
        private global::Xamarin.Forms.Image rateMeImg;
        private global::Xamarin.Forms.FlexLayout rateMeButtonLayout;
        private global::Xamarin.Forms.Button rateMeButton;
        private global::Xamarin.Forms.Button notNowButton;

        private void InitializeComponent()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::MTGLifeScoreboard.MainPage));
            resumeGameButton = this.FindByName<global::Xamarin.Forms.Button>("resumeGameButton");
            startGameButton = this.FindByName<global::Xamarin.Forms.Button>("startGameButton");
            settingsButton = this.FindByName<global::Xamarin.Forms.Button>("settingsButton");
            historyButton = this.FindByName<global::Xamarin.Forms.Button>("historyButton");
            rateButton = this.FindByName<global::Xamarin.Forms.Button>("rateButton");
            p1Button = this.FindByName<global::Xamarin.Forms.Button>("p1Button");
            p2Button = this.FindByName<global::Xamarin.Forms.Button>("p2Button");
            p3Button = this.FindByName<global::Xamarin.Forms.Button>("p3Button");
            p4Button = this.FindByName<global::Xamarin.Forms.Button>("p4Button");
            energyButtonImg = this.FindByName<global::Xamarin.Forms.Image>("energyButtonImg");
            energyButton = this.FindByName<global::Xamarin.Forms.Button>("energyButton");
            poisonButtonImg = this.FindByName<global::Xamarin.Forms.Image>("poisonButtonImg");
            poisonButton = this.FindByName<global::Xamarin.Forms.Button>("poisonButton");
            planewButtonImg = this.FindByName<global::Xamarin.Forms.Image>("planewButtonImg");
            planewButton = this.FindByName<global::Xamarin.Forms.Button>("planewButton");
            rateMeGrid = this.FindByName<global::Xamarin.Forms.Grid>("rateMeGrid");
            topLine = this.FindByName<global::Xamarin.Forms.BoxView>("topLine");
            bottomLine = this.FindByName<global::Xamarin.Forms.BoxView>("bottomLine");
            leftLine = this.FindByName<global::Xamarin.Forms.BoxView>("leftLine");
            rightLine = this.FindByName<global::Xamarin.Forms.BoxView>("rightLine");
            rateMeLayout = this.FindByName<global::Xamarin.Forms.FlexLayout>("rateMeLayout");
            rateMeLbl = this.FindByName<global::Xamarin.Forms.Label>("rateMeLbl");
            rateMeImg = this.FindByName<global::Xamarin.Forms.Image>("rateMeImg");
            rateMeButtonLayout = this.FindByName<global::Xamarin.Forms.FlexLayout>("rateMeButtonLayout");
            rateMeButton = this.FindByName<global::Xamarin.Forms.Button>("rateMeButton");
            notNowButton = this.FindByName<global::Xamarin.Forms.Button>("notNowButton");
        }
    }
}
