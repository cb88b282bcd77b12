// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class MarketPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.Button DevDocsButton;
        private global::Microsoft.UI.Xaml.Controls.Button LoaderPickerButton;
        private global::Microsoft.UI.Xaml.Controls.Button InstallLocalButton;
        private global::Microsoft.UI.Xaml.Controls.TextBox SearchBox;
        private global::Microsoft.UI.Xaml.Controls.Button RefreshButton;
        private global::Microsoft.UI.Xaml.Controls.ProgressRing RefreshRing;
        private global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton MarketFilterAll;
        private global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton MarketFilterLoader;
        private global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton MarketFilterPlugin;
        private global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton MarketFilterInstalled;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CountText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock LocalHint;
        private global::Microsoft.UI.Xaml.Controls.Border LoaderHint;
        private global::Microsoft.UI.Xaml.Controls.Button DependencyButton;
        private global::Microsoft.UI.Xaml.Controls.ItemsRepeater SkeletonRepeater;
        private global::Microsoft.UI.Xaml.Controls.ItemsRepeater ItemRepeater;
        private global::Microsoft.UI.Xaml.Controls.TextBlock EmptyHint;
        private global::Microsoft.UI.Xaml.Controls.StackPanel EmptyState;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/MarketPage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
