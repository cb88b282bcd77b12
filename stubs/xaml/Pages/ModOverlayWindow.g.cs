// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class ModOverlayWindow : global::Microsoft.UI.Xaml.Window
    {
        private global::Microsoft.UI.Xaml.Controls.Grid RootGrid;
        private global::Microsoft.UI.Xaml.Controls.Grid TitleBar;
        private global::Microsoft.UI.Xaml.Controls.TextBlock SubtitleText;
        private global::Microsoft.UI.Xaml.Controls.Button RefreshButton;
        private global::Microsoft.UI.Xaml.Controls.Button PinButton;
        private global::Microsoft.UI.Xaml.Controls.Button CloseButton;
        private global::Microsoft.UI.Xaml.Controls.StackPanel ModHost;
        private global::Microsoft.UI.Xaml.Controls.TextBlock StatusText;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/ModOverlayWindow.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
