// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class ClearRollbackInfoDialog : global::Microsoft.UI.Xaml.Controls.ContentDialog
    {
        private global::Microsoft.UI.Xaml.Controls.ScrollViewer ContentViewport;
        private global::Microsoft.UI.Xaml.Controls.Border HigherWarningBar;
        private global::Microsoft.UI.Xaml.Controls.TextBlock HigherWarningText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ResultText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CurrentVersionText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock LdiffText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CloudText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CacheText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock SnapshotText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock QuarantineText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock StatusText;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/ClearRollbackInfoDialog.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
