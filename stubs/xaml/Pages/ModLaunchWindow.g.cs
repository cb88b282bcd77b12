// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class ModLaunchWindow : global::Microsoft.UI.Xaml.Window
    {
        private global::Microsoft.UI.Xaml.Controls.Grid RootGrid;
        private global::Microsoft.UI.Xaml.Controls.Grid TitleBar;
        private global::Microsoft.UI.Xaml.Controls.TextBlock SubtitleText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock GameText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock LoaderText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock InjectText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ModCountText;
        private global::Microsoft.UI.Xaml.Controls.ListView ModList;
        private global::Microsoft.UI.Xaml.Controls.TextBlock StatusText;
        private global::Microsoft.UI.Xaml.Controls.Button LaunchButton;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/ModLaunchWindow.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
