// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class BetterGiDownloadPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.TextBlock VersionText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock StatusText;
        private global::Microsoft.UI.Xaml.Controls.ProgressBar DownloadProgress;
        private global::Microsoft.UI.Xaml.Controls.TextBlock InstallPathText;
        private global::Microsoft.UI.Xaml.Controls.Button RefreshButton;
        private global::Microsoft.UI.Xaml.Controls.Button DownloadButton;
        private global::Microsoft.UI.Xaml.Controls.Button OpenFolderButton;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ReleaseNotesText;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/BetterGiDownloadPage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
