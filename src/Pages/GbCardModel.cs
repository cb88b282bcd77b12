using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages
{
    /// <summary>
    /// 香蕉网卡片视图模型：来自列表条目或本地安装档案；安装状态按「gb-&lt;id&gt;」安装记录刷新，
    /// 18+ 条目在通过验证前遮住预览图。
    /// </summary>
    public sealed class GbCardModel : System.ComponentModel.INotifyPropertyChanged
    {
        private bool _adultApproved;

        private GbCardModel(long modId, string name, string authorName, string authorUrl, string profileUrl,
            string rootCategory, string subCategory, string previewUrl, bool adult, string stats, bool adultApproved)
        {
            ModId = modId; Name = name; AuthorName = authorName;
            AuthorUri = AbsoluteUri(authorUrl); ProfileUri = AbsoluteUri(profileUrl);
            // 子分类（多为角色名）更具体，没有时用根分类。
            CategoryLabel = string.IsNullOrWhiteSpace(subCategory) ? rootCategory : subCategory;
            CategoryVisibility = string.IsNullOrWhiteSpace(CategoryLabel) ? Visibility.Collapsed : Visibility.Visible;
            PreviewUrl = previewUrl;
            Adult = adult;
            AdultVisibility = adult ? Visibility.Visible : Visibility.Collapsed;
            StatsLabel = stats;
            _adultApproved = adultApproved;
            _adultCoverVisibility = adult && !adultApproved ? Visibility.Visible : Visibility.Collapsed;
        }

        public static GbCardModel FromMod(GbMod mod, bool adultApproved) => new(
            mod.Id, mod.Name, mod.AuthorName, mod.AuthorUrl, mod.ProfileUrl, mod.RootCategory, mod.SubCategory,
            mod.PreviewUrl, mod.Adult,
            $"点赞 {GameBananaService.FormatCount(mod.Likes)} · 浏览 {GameBananaService.FormatCount(mod.Views)}"
            + (mod.DateModified > 0 ? " · 更新于 " + GameBananaService.FormatDate(mod.DateModified) : string.Empty),
            adultApproved);

        public static GbCardModel FromInstalled(GbInstalledInfo info, bool adultApproved) => new(
            info.ModId, info.Name, info.AuthorName, info.AuthorUrl, info.ProfileUrl, info.RootCategory, info.SubCategory,
            info.PreviewUrl, info.Adult,
            string.IsNullOrWhiteSpace(info.InstalledAt) ? string.Empty : "安装于 " + info.InstalledAt,
            adultApproved);

        public long ModId { get; }
        public string Name { get; }
        public string AuthorName { get; }
        public Uri? AuthorUri { get; }
        public Uri? ProfileUri { get; }
        public string CategoryLabel { get; }
        public Visibility CategoryVisibility { get; }
        public bool Adult { get; }
        public Visibility AdultVisibility { get; }
        public string PreviewUrl { get; }
        public string StatsLabel { get; }

        /// <summary>有预览地址、还没加载，且不是未解锁的 18+ 条目。</summary>
        public bool ShouldLoadPreview => PreviewUrl.Length > 0 && _previewImage is null && (!Adult || _adultApproved);

        private bool _installed;
        public bool Installed { get => _installed; private set => Set(ref _installed, value); }

        private bool _isIdle = true;
        public bool IsIdle { get => _isIdle; private set => Set(ref _isIdle, value); }

        private bool _enabled = true;
        public bool Enabled { get => _enabled; set => Set(ref _enabled, value); }

        private double _progress;
        public double Progress { get => _progress; private set => Set(ref _progress, value); }

        private Visibility _progressVisibility = Visibility.Collapsed;
        public Visibility ProgressVisibility { get => _progressVisibility; private set => Set(ref _progressVisibility, value); }

        private string _statusText = string.Empty;
        public string StatusText { get => _statusText; private set => Set(ref _statusText, value); }

        public string PrimaryText => "下载并安装";

        private Visibility _primaryVisibility = Visibility.Visible;
        public Visibility PrimaryVisibility { get => _primaryVisibility; private set => Set(ref _primaryVisibility, value); }

        private Visibility _removeVisibility = Visibility.Collapsed;
        public Visibility RemoveVisibility { get => _removeVisibility; private set => Set(ref _removeVisibility, value); }

        private ImageSource? _previewImage;
        public ImageSource? PreviewImage { get => _previewImage; private set => Set(ref _previewImage, value); }

        private Visibility _previewVisibility = Visibility.Collapsed;
        public Visibility PreviewVisibility { get => _previewVisibility; private set => Set(ref _previewVisibility, value); }

        private Visibility _adultCoverVisibility;
        public Visibility AdultCoverVisibility { get => _adultCoverVisibility; private set => Set(ref _adultCoverVisibility, value); }

        /// <summary>
        /// 按「gb-&lt;id&gt;」安装记录判断：记录的文件都还在 root 下才算已安装；启用状态取记录的。
        /// </summary>
        public void RefreshInstallState(string root)
        {
            var record = MarketInstaller.ReadRecord(GameBananaService.ItemId(ModId));
            // The record's version is the installed file id, which the item must repeat to match.
            Installed = record != null && long.TryParse(record.Version, out var fileId)
                        && MarketInstaller.IsInstalled(GameBananaService.ToMarketItem(ModId, fileId, Name, AuthorName), root);
            Enabled = record?.Enabled ?? true;
            PrimaryVisibility = Installed ? Visibility.Collapsed : Visibility.Visible;
            RemoveVisibility = Installed ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>通过 18+ 验证后去掉遮罩；预览图由面板随后加载。</summary>
        public void UnlockAdult()
        {
            _adultApproved = true;
            AdultCoverVisibility = Visibility.Collapsed;
        }

        public void SetPreview(ImageSource image)
        {
            PreviewImage = image;
            PreviewVisibility = Visibility.Visible;
        }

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

        public void SetStatus(string message) => StatusText = message;

        public void Fail(string message)
        {
            StatusText = message;
            ProgressVisibility = Visibility.Collapsed;
            IsIdle = true;
        }

        private static Uri? AbsoluteUri(string url) => Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri : null;

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        private void Set<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string? name = null)
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
