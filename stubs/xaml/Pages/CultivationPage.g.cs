// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class CultivationPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.NumberBox LevelFromBox;
        private global::Microsoft.UI.Xaml.Controls.NumberBox LevelToBox;
        private global::Microsoft.UI.Xaml.Controls.NumberBox NaFromBox;
        private global::Microsoft.UI.Xaml.Controls.NumberBox NaToBox;
        private global::Microsoft.UI.Xaml.Controls.NumberBox SkillFromBox;
        private global::Microsoft.UI.Xaml.Controls.NumberBox SkillToBox;
        private global::Microsoft.UI.Xaml.Controls.NumberBox BurstFromBox;
        private global::Microsoft.UI.Xaml.Controls.NumberBox BurstToBox;
        private global::Microsoft.UI.Xaml.Controls.TextBlock MoraText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ExpBookText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ExpText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock BookText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock WeeklyText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CrownText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock DetailText;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/CultivationPage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
