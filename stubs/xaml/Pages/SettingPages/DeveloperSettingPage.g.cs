// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages.SettingPages
{
    partial class DeveloperSettingPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.TextBlock StatusText;
        private global::Microsoft.UI.Xaml.Controls.ComboBox SignPolicyBox;
        private global::Microsoft.UI.Xaml.Controls.TextBlock SignResultText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock McpResultText;
        private global::Microsoft.UI.Xaml.Controls.TextBox VaultKeyBox;
        private global::Microsoft.UI.Xaml.Controls.TextBox VaultValueBox;
        private global::Microsoft.UI.Xaml.Controls.TextBlock VaultListText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock DevStatusText;
        private global::Microsoft.UI.Xaml.Controls.TextBox ApplyReasonBox;
        private global::Microsoft.UI.Xaml.Controls.ToggleSwitch TempAuthToggle;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/SettingPages/DeveloperSettingPage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
