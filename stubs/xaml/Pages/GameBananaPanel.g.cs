// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class GameBananaPanel : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        private global::Microsoft.UI.Xaml.Controls.ComboBox CategoryBox;
        private global::Microsoft.UI.Xaml.Controls.ComboBox SortBox;
        private global::Microsoft.UI.Xaml.Controls.TextBox SearchBox;
        private global::Microsoft.UI.Xaml.Controls.ToggleSwitch XxmiToggle;
        private global::Microsoft.UI.Xaml.Controls.ProgressRing BusyRing;
        private global::Microsoft.UI.Xaml.Controls.InfoBar AdultBar;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ListHeader;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CountText;
        private global::Microsoft.UI.Xaml.Controls.GridView CardGrid;
        private global::Microsoft.UI.Xaml.Controls.TextBlock EmptyHint;
        private global::Microsoft.UI.Xaml.Controls.Button MoreButton;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/GameBananaPanel.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
