// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class ModMarketPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.RadioButton NativeSourceItem;
        private global::Microsoft.UI.Xaml.Controls.RadioButton GameBananaSourceItem;
        private global::Microsoft.UI.Xaml.Controls.RadioButton GameBananaAdultSourceItem;
        private global::RalmeMex.Pages.GameBananaPanel GbPanel;
        private global::Microsoft.UI.Xaml.Controls.StackPanel NativeSection;
        private global::Microsoft.UI.Xaml.Controls.ComboBox FilterBox;
        private global::Microsoft.UI.Xaml.Controls.TextBox SearchBox;
        private global::Microsoft.UI.Xaml.Controls.ToggleSwitch XxmiInstallToggle;
        private global::Microsoft.UI.Xaml.Controls.ProgressRing RefreshRing;
        private global::Microsoft.UI.Xaml.Controls.Button OverlayButton;
        private global::Microsoft.UI.Xaml.Controls.Button HealthButton;
        private global::Microsoft.UI.Xaml.Controls.Button LoaderPickerButton;
        private global::Microsoft.UI.Xaml.Controls.Button PublishModButton;
        private global::Microsoft.UI.Xaml.Controls.Button UploadModButton;
        private global::Microsoft.UI.Xaml.Controls.Button RefreshButton;
        private global::Microsoft.UI.Xaml.Controls.InfoBar HealthBar;
        private global::Microsoft.UI.Xaml.Controls.TextBlock LocalHint;
        private global::Microsoft.UI.Xaml.Controls.Border LoaderHint;
        private global::Microsoft.UI.Xaml.Controls.Button DependencyButton;
        private global::Microsoft.UI.Xaml.Controls.TextBlock EmptyHint;
        private global::Microsoft.UI.Xaml.Controls.GridView ItemRepeater;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/ModMarketPage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
