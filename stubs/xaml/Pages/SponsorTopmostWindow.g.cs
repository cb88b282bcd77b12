// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class SponsorTopmostWindow : global::Microsoft.UI.Xaml.Window
    {
        private global::Microsoft.UI.Xaml.Controls.Grid Root;
        private global::Microsoft.UI.Xaml.Controls.Grid CaptionBar;
        private global::RalmeMex.Pages.SponsorCard Card;
        private global::Microsoft.UI.Xaml.Controls.Button CloseButton;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/SponsorTopmostWindow.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
