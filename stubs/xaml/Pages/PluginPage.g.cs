// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class PluginPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.Grid RootLayoutGrid;
        private global::Microsoft.UI.Xaml.Controls.TextBlock PageTitleText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock PageHintText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock SaveStateText;
        private global::Microsoft.UI.Xaml.Controls.AppBarButton ReloadButton;
        private global::Microsoft.UI.Xaml.Controls.AppBarButton MarketButton;
        private global::Microsoft.UI.Xaml.Controls.Button BackButton;
        private global::Microsoft.UI.Xaml.Controls.ScrollViewer PluginContentScroll;
        private global::Microsoft.UI.Xaml.Controls.Grid ListViewPanel;
        private global::Microsoft.UI.Xaml.Controls.StackPanel PluginsHost;
        private global::Microsoft.UI.Xaml.Controls.Grid SettingView;
        private global::Microsoft.UI.Xaml.Controls.ListView CategoryList;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CategoryTitleText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CategorySummaryText;
        private global::Microsoft.UI.Xaml.Controls.StackPanel SettingHost;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/PluginPage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
