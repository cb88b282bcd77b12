// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages.SettingPages
{
    partial class ServiceStatusPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.ProgressRing Busy;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CheckedAtText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ServerInfoText;
        private global::Microsoft.UI.Xaml.Controls.ListView StatusList;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/SettingPages/ServiceStatusPage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
