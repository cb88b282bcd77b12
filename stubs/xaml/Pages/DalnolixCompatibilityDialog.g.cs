// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class DalnolixCompatibilityDialog : global::Microsoft.UI.Xaml.Controls.ContentDialog
    {
        private global::Microsoft.UI.Xaml.Controls.ScrollViewer ContentViewport;
        private global::Microsoft.UI.Xaml.Controls.TextBlock SummaryText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CurrentLabelText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CurrentValueText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock RequiredLabelText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock RequiredValueText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ActionText;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/DalnolixCompatibilityDialog.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
