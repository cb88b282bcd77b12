// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages.SettingPages
{
    partial class AdvancedSettingPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.TextBlock StatusText;
        private global::Microsoft.UI.Xaml.Controls.ToggleSwitch CpuAffinityToggle;
        private global::Microsoft.UI.Xaml.Controls.Slider CpuThresholdSlider;
        private global::Microsoft.UI.Xaml.Controls.ToggleSwitch ReleaseMemoryToggle;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/SettingPages/AdvancedSettingPage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
