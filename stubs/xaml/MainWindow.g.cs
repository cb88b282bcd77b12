// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex
{
    partial class MainWindow : global::RalmeMex.Frameworks.WindowEx
    {
        private global::Microsoft.UI.Xaml.Controls.Grid RootGrid;
        private global::Microsoft.UI.Xaml.Controls.MediaPlayerElement BackgroundVideo;
        private global::Microsoft.UI.Xaml.Shapes.Rectangle BackgroundOverlay;
        private global::Microsoft.UI.Xaml.Controls.NavigationView NavView;
        private global::Microsoft.UI.Xaml.Controls.ToggleSwitch MusicToggle;
        private global::Microsoft.UI.Xaml.Controls.Slider MusicVolumeSlider;
        private global::Microsoft.UI.Xaml.Controls.Frame ContentFrame;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///MainWindow.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
