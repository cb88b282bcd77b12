// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages.Controls
{
    partial class BackgroundImagePositionControl : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        private global::Microsoft.UI.Xaml.Controls.Button CenterButton;
        private global::Microsoft.UI.Xaml.Controls.Image PreviewImage;
        private global::Microsoft.UI.Xaml.Controls.ProgressRing PreviewProgress;
        private global::Microsoft.UI.Xaml.Controls.StackPanel PreviewState;
        private global::Microsoft.UI.Xaml.Controls.TextBlock PreviewStateText;
        private global::Microsoft.UI.Xaml.Controls.Button PreviewRetryButton;
        private global::Microsoft.UI.Xaml.Controls.Slider HorizontalSlider;
        private global::Microsoft.UI.Xaml.Controls.TextBlock HorizontalValueText;
        private global::Microsoft.UI.Xaml.Controls.Slider VerticalSlider;
        private global::Microsoft.UI.Xaml.Controls.TextBlock VerticalValueText;

        private bool _contentLoaded;

        private BackgroundImagePositionControl_obj1_Bindings Bindings = new BackgroundImagePositionControl_obj1_Bindings();

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/Controls/BackgroundImagePositionControl.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }

        private class BackgroundImagePositionControl_obj1_Bindings
        {
            public void Update()
            {
            }
        }
    }
}
