// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class LicenseDialog : global::Microsoft.UI.Xaml.Controls.ContentDialog
    {
        private global::Microsoft.UI.Xaml.Controls.StackPanel Body;
        private global::Microsoft.UI.Xaml.Controls.InfoBar ErrorBar;
        private global::Microsoft.UI.Xaml.Controls.HyperlinkButton HelpLink;
        private global::Microsoft.UI.Xaml.Controls.FontIcon Step1Icon;
        private global::Microsoft.UI.Xaml.Controls.TextBlock Step1Text;
        private global::Microsoft.UI.Xaml.Controls.FontIcon Step2Icon;
        private global::Microsoft.UI.Xaml.Controls.TextBlock Step2Text;
        private global::Microsoft.UI.Xaml.Controls.FontIcon Step3Icon;
        private global::Microsoft.UI.Xaml.Controls.TextBlock Step3Text;
        private global::Microsoft.UI.Xaml.Controls.FontIcon Step4Icon;
        private global::Microsoft.UI.Xaml.Controls.TextBlock Step4Text;
        private global::Microsoft.UI.Xaml.Controls.FontIcon Step5Icon;
        private global::Microsoft.UI.Xaml.Controls.TextBlock Step5Text;
        private global::Microsoft.UI.Xaml.Controls.TextBox LicenseBox;
        private global::Microsoft.UI.Xaml.Controls.Button BrowseButton;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/LicenseDialog.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
