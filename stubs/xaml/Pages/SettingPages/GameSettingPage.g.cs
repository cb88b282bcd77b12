// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages.SettingPages
{
    partial class GameSettingPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.TextBlock CurrentVersionText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock LatestVersionText;
        private global::Microsoft.UI.Xaml.Controls.ProgressRing CheckRing;
        private global::Microsoft.UI.Xaml.Controls.TextBlock StatusText;
        private global::Microsoft.UI.Xaml.Controls.Button UpdateButton;
        private global::Microsoft.UI.Xaml.Controls.Button RollbackButton;
        private global::Microsoft.UI.Xaml.Controls.Button RefreshButton;
        private global::Microsoft.UI.Xaml.Controls.TextBlock FpsTipText;
        private global::Microsoft.UI.Xaml.Controls.Button FpsMarketButton;
        private global::Microsoft.UI.Xaml.Controls.TextBlock FpsStatusText;
        private global::Microsoft.UI.Xaml.Controls.ComboBox FpsLimitBox;
        private global::Microsoft.UI.Xaml.Controls.ToggleSwitch FpsShowToggle;
        private global::Microsoft.UI.Xaml.Controls.TextBlock PathText;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/SettingPages/GameSettingPage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
