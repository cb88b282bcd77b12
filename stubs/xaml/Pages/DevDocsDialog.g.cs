// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class DevDocsDialog : global::Microsoft.UI.Xaml.Controls.ContentDialog
    {
        private global::Microsoft.UI.Xaml.Controls.ScrollViewer DocsViewport;
        private global::Microsoft.UI.Xaml.Controls.TextBlock DocsIntro;
        private global::Microsoft.UI.Xaml.Controls.StackPanel SectionsRoot;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/DevDocsDialog.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
