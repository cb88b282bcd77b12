// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages.SettingPages
{
    partial class LaunchSettingPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.TextBlock StatusText;
        private global::Microsoft.UI.Xaml.Controls.TextBox ArgumentBox;
        private global::Microsoft.UI.Xaml.Controls.ToggleSwitch PopupToggle;
        private global::Microsoft.UI.Xaml.Controls.ToggleSwitch AutoStartToggle;
        private global::Microsoft.UI.Xaml.Controls.ToggleSwitch SoundToggle;
        private global::Microsoft.UI.Xaml.Controls.TextBox SoundPathBox;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/SettingPages/LaunchSettingPage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
