// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class ModPublishDialog : global::Microsoft.UI.Xaml.Controls.ContentDialog
    {
        private global::Microsoft.UI.Xaml.Controls.ScrollViewer ContentViewport;
        private global::Microsoft.UI.Xaml.Controls.TextBox NameBox;
        private global::Microsoft.UI.Xaml.Controls.TextBox SummaryBox;
        private global::Microsoft.UI.Xaml.Controls.TextBox AuthorBox;
        private global::Microsoft.UI.Xaml.Controls.TextBox TagsBox;
        private global::Microsoft.UI.Xaml.Controls.Button PreviewButton;
        private global::Microsoft.UI.Xaml.Controls.TextBlock PreviewText;
        private global::Microsoft.UI.Xaml.Controls.Image PreviewImage;
        private global::Microsoft.UI.Xaml.Controls.Button ZipButton;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ZipText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock StatusText;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/ModPublishDialog.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
