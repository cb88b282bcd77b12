/*
 * Builds the bindable state for one market card from a market item and the game root. The
 * constructor reads the stored install record and the on-disk install state once, and fixes the
 * labels and button visibilities from them. The hosting page then drives the card through SetBusy,
 * Report, Fail and SetPreview, which change the observable fields. Each of those setters goes
 * through Set, which raises PropertyChanged only on a real change.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using RalmeMex.Models;
using RalmeMex.Models.Helper;
using RalmeMex.Models.Market;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages
{
    /// <summary>
    /// 市场卡片视图模型：在启动器原 Mod 卡片之上明确"市场条目 / 本地 Mod / 已安装"的关系，
    /// 并暴露安装进度，由页面驱动状态变化。
    /// </summary>
    public sealed class MarketCardModel : System.ComponentModel.INotifyPropertyChanged
    {
        public MarketCardModel(MarketItem item, string gameRoot)
        {
            Id = item.Id; Name = item.Name; KindLabel = item.KindLabel;
            VersionLabel = "v" + item.Version;
            Summary = item.DisplaySummary;
            SizeLabel = item.SizeLabel;
            AuthorLabel = string.IsNullOrWhiteSpace(item.Author) ? string.Empty : "by " + item.Author;
            CategoryLabel = item.Category;
            CategoryVisibility = string.IsNullOrWhiteSpace(item.Category) ? Visibility.Collapsed : Visibility.Visible;
            PreviewUrl = item.Preview;
            OfficialVisibility = item.Official ? Visibility.Visible : Visibility.Collapsed;
            OfficialLabel = Lang.MarketPage_Official;
            Adult = item.Adult;
            AdultVisibility = item.Adult ? Visibility.Visible : Visibility.Collapsed;
            RemoveLabel = Lang.MarketPage_Remove; EnabledLabel = Lang.MarketPage_Enabled; DisabledLabel = Lang.MarketPage_Disabled;

            // A non-null record means the item was installed through the market installer; it
            // decides the enabled state, the Remove button and the update wording below.
            var record = MarketInstaller.ReadRecord(item.Id);
            // 内置条目把自己当成已安装，卡片上就不会显示安装按钮。
            Installed = item.BuiltIn
                || (!string.IsNullOrWhiteSpace(gameRoot) && MarketInstaller.IsInstalled(item, gameRoot));
            // 历史装过 loader 但没写记录（升级前就存在）的情况：认为已安装、启用。
            if (!Installed && item.IsLoader && MarketInstaller.IsLoaderInstalled(gameRoot))
            {
                // Clearing the record makes the loader count as not installed by the market, so
                // Remove and the enable toggle stay hidden and the status shows the external
                // label.
                Installed = true; record = null;
            }
            // Without a record, such as an external or built-in install, the card reports itself
            // as enabled.
            _enabled = record?.Enabled ?? true;
            var installedByUs = record != null;
            // A record exists but the current install check fails, for example an older version on
            // disk, so the primary button reads Update instead of Install.
            var updatable = installedByUs && !Installed;

            PrimaryVisibility = Installed ? Visibility.Collapsed : Visibility.Visible;
            PrimaryText = updatable ? Lang.MarketPage_Update : Lang.MarketPage_Install;
            RemoveVisibility = installedByUs ? Visibility.Visible : Visibility.Collapsed;
            // The enable toggle is offered only for Mod items that are both installed now and
            // recorded by the market.
            ToggleVisibility = item.Kind == MarketItemKind.Mod && Installed && installedByUs ? Visibility.Visible : Visibility.Collapsed;

            // The first matching branch wins: a built-in item with no record gets the external
            // label, and it reaches the built-in text only when a record exists.
            if (Installed && !installedByUs) _statusText = Lang.MarketPage_InstalledExternal;
            else if (item.BuiltIn) _statusText = "已集成在启动器中";
            else if (Installed) _statusText = string.Format(Lang.MarketPage_InstalledFmt, record!.Version);
        }

        public string Id { get; }
        public string Name { get; }
        public string KindLabel { get; }
        public string VersionLabel { get; }
        public string Summary { get; }
        public string SizeLabel { get; }
        public string AuthorLabel { get; }
        public string CategoryLabel { get; }
        /// <summary>
        /// Computed on each read with no change notification, since KindLabel never changes after
        /// construction.
        /// </summary>
        public Visibility KindVisibility => string.IsNullOrWhiteSpace(KindLabel) ? Visibility.Collapsed : Visibility.Visible;
        public Visibility CategoryVisibility { get; }
        public string PreviewUrl { get; }
        public string OfficialLabel { get; }
        public string RemoveLabel { get; }
        public string EnabledLabel { get; }
        public string DisabledLabel { get; }
        public Visibility OfficialVisibility { get; }
        public bool Adult { get; }
        public Visibility AdultVisibility { get; }
        public Visibility PrimaryVisibility { get; private set; }
        public string PrimaryText { get; private set; }
        public Visibility RemoveVisibility { get; private set; }
        public Visibility ToggleVisibility { get; }
        public bool Installed { get; }

        private bool _isIdle = true;
        public bool IsIdle { get => _isIdle; private set => Set(ref _isIdle, value); }

        private bool _enabled;
        public bool Enabled { get => _enabled; set => Set(ref _enabled, value); }

        private double _progress;
        public double Progress { get => _progress; private set => Set(ref _progress, value); }

        private Visibility _progressVisibility = Visibility.Collapsed;
        public Visibility ProgressVisibility { get => _progressVisibility; private set => Set(ref _progressVisibility, value); }

        private string _statusText = string.Empty;
        public string StatusText { get => _statusText; private set => Set(ref _statusText, value); }

        private ImageSource? _previewImage;
        public ImageSource? PreviewImage { get => _previewImage; private set => Set(ref _previewImage, value); }

        private Visibility _previewVisibility = Visibility.Collapsed;
        public Visibility PreviewVisibility { get => _previewVisibility; private set => Set(ref _previewVisibility, value); }

        public void SetPreview(ImageSource image)
        {
            PreviewImage = image;
            PreviewVisibility = Visibility.Visible;
        }

        /// <summary>
        /// When busy is cleared, Progress is reset to 0 so the next run starts empty. A null status
        /// leaves the current status text as it is.
        /// </summary>
        public void SetBusy(bool busy, string? status = null)
        {
            IsIdle = !busy;
            ProgressVisibility = busy ? Visibility.Visible : Visibility.Collapsed;
            if (!busy) Progress = 0;
            if (status != null) StatusText = status;
        }

        public void Report(MarketProgress progress)
        {
            Progress = progress.Percent;
            StatusText = progress.Status;
        }

        /// <summary>
        /// Progress is not reset here, so the last percentage stays stored while the bar is hidden.
        /// </summary>
        public void Fail(string message)
        {
            StatusText = message;
            ProgressVisibility = Visibility.Collapsed;
            IsIdle = true;
        }

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        /// <summary>统一的值变更入口：只有真正变化才触发通知，减少重绘。</summary>
        private void Set<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string? name = null)
        {
            // The default comparer uses value equality for strings and Visibility, so assigning an
            // equal value raises no event; the name comes from the calling property through
            // CallerMemberName.
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
