// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class DeveloperLicensePage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.TextBlock ExeHashText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CertHashText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CertStateText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ManifestText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ProductText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock DeveloperText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock LicenseText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock VersionText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock BuildTimeText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock RuntimeText;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/DeveloperLicensePage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
