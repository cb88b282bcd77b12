// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class GameUpdatePage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private global::Microsoft.UI.Xaml.Controls.Button RefreshButton;
        private global::Microsoft.UI.Xaml.Controls.Border PendingBanner;
        private global::Microsoft.UI.Xaml.Controls.TextBlock PendingDetail;
        private global::Microsoft.UI.Xaml.Controls.Border RollbackInfoWarningBar;
        private global::Microsoft.UI.Xaml.Controls.TextBlock RollbackInfoWarningText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CurrentVersionText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock InstallPathText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ArchiveUsageText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock NoInstallHint;
        private global::Microsoft.UI.Xaml.Controls.Border UpdateBadge;
        private global::Microsoft.UI.Xaml.Controls.TextBlock UpdateSummaryText;
        private global::Microsoft.UI.Xaml.Controls.Border DalnolixNoticeBar;
        private global::Microsoft.UI.Xaml.Controls.TextBlock DalnolixNoticeText;
        private global::Microsoft.UI.Xaml.Controls.Button UpdateButton;
        private global::Microsoft.UI.Xaml.Controls.ComboBox SelectiveUpgradeBox;
        private global::Microsoft.UI.Xaml.Controls.Button SelectiveUpgradeButton;
        private global::Microsoft.UI.Xaml.Controls.TextBlock SelectiveUpgradeHint;
        private global::Microsoft.UI.Xaml.Controls.Button CloudButton;
        private global::Microsoft.UI.Xaml.Controls.Button ClearRollbackInfoButton;
        private global::Microsoft.UI.Xaml.Controls.Button ClearButton;
        private global::Microsoft.UI.Xaml.Controls.ListView SnapshotList;
        private global::Microsoft.UI.Xaml.Controls.StackPanel EmptyPanel;
        private global::Microsoft.UI.Xaml.Controls.StackPanel ComparePanel;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ReplaceText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock RestoreText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock DeleteText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CompareSizeText;
        private global::Microsoft.UI.Xaml.Controls.ItemsControl ChangeList;
        private global::Microsoft.UI.Xaml.Controls.TextBlock MoreChangesText;
        private global::Microsoft.UI.Xaml.Controls.TextBlock CompareErrorText;
        private global::Microsoft.UI.Xaml.Controls.Button RollbackButton;
        private global::Microsoft.UI.Xaml.Controls.StackPanel ProgressPanel;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ProgressStatusText;
        private global::Microsoft.UI.Xaml.Controls.ProgressBar RollbackProgress;
        private global::Microsoft.UI.Xaml.Controls.TextBlock ResultText;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/GameUpdatePage.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
