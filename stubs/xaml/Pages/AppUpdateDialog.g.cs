// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class AppUpdateDialog : global::Microsoft.UI.Xaml.Controls.ContentDialog
    {
        private global::Microsoft.UI.Xaml.Controls.ScrollViewer ContentViewport;
        private global::Microsoft.UI.Xaml.Controls.TextBlock SummaryText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock NotesText;
        private global::Microsoft.UI.Xaml.Controls.ProgressBar DownloadBar;
        private global::Microsoft.UI.Xaml.Controls.TextBlock StatusText;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/AppUpdateDialog.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
