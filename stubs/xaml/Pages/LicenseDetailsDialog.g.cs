// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class LicenseDetailsDialog : global::Microsoft.UI.Xaml.Controls.ContentDialog
    {
        private global::Microsoft.UI.Xaml.Controls.StackPanel Body;
        private global::Microsoft.UI.Xaml.Controls.InfoBar StateBar;
        private global::Microsoft.UI.Xaml.Controls.TextBlock NoteText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ExpireText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock DeviceText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock AccountText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ActivatedText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CheckedText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CodeText;
        private global::Microsoft.UI.Xaml.Controls.Button CopyButton;
        private global::Microsoft.UI.Xaml.Controls.FontIcon StatusGlyph;
        private global::Microsoft.UI.Xaml.Controls.TextBlock StatusTitle;
        private global::Microsoft.UI.Xaml.Controls.TextBlock StatusSub;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/LicenseDetailsDialog.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
