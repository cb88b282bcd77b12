// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class DiagnosticsPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.Grid ResultBar;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ResultText;
        private global::Microsoft.UI.Xaml.Controls.ListView SystemList;
        private global::Microsoft.UI.Xaml.Controls.ListView FileList;
        private global::Microsoft.UI.Xaml.Controls.ListView SecurityList;
        private global::Microsoft.UI.Xaml.Controls.ListView NetworkList;
        private global::Microsoft.UI.Xaml.Controls.ProgressBar BusyBar;
        private global::Microsoft.UI.Xaml.Controls.TextBlock SummaryText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock LastScanText;
        private global::Microsoft.UI.Xaml.Controls.Button FixAllButton;
        private global::Microsoft.UI.Xaml.Controls.Button RefreshButton;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/DiagnosticsPage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
