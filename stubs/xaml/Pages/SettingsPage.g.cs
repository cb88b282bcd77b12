// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class SettingsPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.ListView SectionList;
        private global::Microsoft.UI.Xaml.Controls.ScrollViewer GeneralPanel;
        private global::Microsoft.UI.Xaml.Controls.TextBox GamePathBox;
        private global::Microsoft.UI.Xaml.Controls.TextBlock GameInfoText;
        private global::Microsoft.UI.Xaml.Controls.CheckBox VoiceChineseBox;
        private global::Microsoft.UI.Xaml.Controls.CheckBox VoiceEnglishBox;
        private global::Microsoft.UI.Xaml.Controls.CheckBox VoiceJapaneseBox;
        private global::Microsoft.UI.Xaml.Controls.CheckBox VoiceKoreanBox;
        private global::Microsoft.UI.Xaml.Controls.Frame SectionFrame;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/SettingsPage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
