// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages.SettingPages
{
    partial class AboutSettingPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.TextBlock BetaHintText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock BetaStatusText;
        private global::Microsoft.UI.Xaml.Controls.Button BetaApplyButton;
        private global::Microsoft.UI.Xaml.Controls.ProgressRing BetaRing;
        private global::Microsoft.UI.Xaml.Controls.Button LogoutButton;
        private global::Microsoft.UI.Xaml.Controls.TextBlock AccountName;
        private global::Microsoft.UI.Xaml.Controls.TextBlock AccountSub;
        private global::Microsoft.UI.Xaml.Controls.TextBlock AccountInitial;
        private global::Microsoft.UI.Xaml.Controls.Image AccountAvatar;
        private global::Microsoft.UI.Xaml.Controls.TextBlock UpdateStatusText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock PlayTimeText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock VersionTextBlock;
        private global::Microsoft.UI.Xaml.Controls.Button CheckUpdateButton;
        private global::Microsoft.UI.Xaml.Controls.ProgressRing CheckUpdateRing;
        private global::Microsoft.UI.Xaml.Controls.HyperlinkButton ChangelogButton;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/SettingPages/AboutSettingPage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
