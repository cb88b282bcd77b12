// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class DpsOverlayWindow : global::Microsoft.UI.Xaml.Window
    {
        private global::Microsoft.UI.Xaml.Controls.Border RootCard;
        private global::Microsoft.UI.Xaml.Controls.TextBlock DurationText;
        private global::Microsoft.UI.Xaml.Controls.ItemsControl CharacterList;
        private global::Microsoft.UI.Xaml.Controls.TextBlock HintText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock DpsText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock TotalText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock StateText;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/DpsOverlayWindow.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
