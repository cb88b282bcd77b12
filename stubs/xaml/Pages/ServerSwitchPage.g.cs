// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class ServerSwitchPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.ToggleSwitch DalnolixToggle;
        private global::Microsoft.UI.Xaml.Controls.ComboBox ServerBox;
        private global::Microsoft.UI.Xaml.Controls.ComboBox ServerTypeBox;
        private global::Microsoft.UI.Xaml.Controls.ToggleSwitch ProxyToggle;
        private global::Microsoft.UI.Xaml.Controls.TextBox ProxyAddressBox;
        private global::Microsoft.UI.Xaml.Controls.TextBlock StatusText;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/ServerSwitchPage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
