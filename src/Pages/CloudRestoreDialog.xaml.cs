using RalmeMex.Models;
using RalmeMex.Models.Config;
using RalmeMex.Models.Enum;
using RalmeMex.Models.Event;
using RalmeMex.Models.Helper;
using RalmeMex.Models.Service;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeMex.Pages;

/// <summary>
/// 官方云端还原：选目标版本 → 和官方清单对比 → 按方案下载、替换、移出多余文件 → 写回版本号。
/// 修复（按当前版本的官方文件）和自选版本升级（目标版本由调用方给定）共用这一个对话框；
/// 上次没跑完的还原会被认出来，接着下载。
/// </summary>
public sealed partial class CloudRestoreDialog : ContentDialog
{
    /// <summary>方案预览里最多列出的文件数。</summary>
    private const int PreviewLimit = 20;

    private readonly AppSettings _settings;
    private readonly CloudRestoreService _service;
    private readonly bool _upgrade;
    private readonly string? _fixedTag;
    private CancellationTokenSource? _cts;
    private CloudRestorePlan? _plan;
    private bool _running;
    private bool _done;
    private bool _closeAfterCancellation;

    public CloudRestoreDialog(ApiService apiService, AppSettings settings, bool upgrade = false, string? tag = null, string? hint = null)
    {
        InitializeComponent();
        DialogPresentation.Configure(this, ContentViewport, 560d, 480d);
        _settings = settings;
        _service = new CloudRestoreService(apiService);
        _upgrade = upgrade;
        _fixedTag = string.IsNullOrWhiteSpace(tag) ? null : tag.Trim();
        Title = _upgrade ? "升级到 " + _fixedTag : Lang.Cloud_Entry;
        if (!string.IsNullOrWhiteSpace(hint))
        {
            HintText.Text = hint;
            HintText.Visibility = Visibility.Visible;
        }
    }

    private string? Root => _settings.GameInstallPath;

    private string? SelectedTag => _fixedTag ?? (TargetBox.SelectedItem as ComboBoxItem)?.Tag as string;

    private async void ContentDialog_Opened(ContentDialog sender, ContentDialogOpenedEventArgs args)
    {
        if (string.IsNullOrWhiteSpace(Root) || !System.IO.Directory.Exists(Root))
        {
            StatusText.Text = Lang.GameSettingPage_NoPath;
            return;
        }

        try
        {
            string? installed = await GameInstallationReader.TryReadVersionAsync(Root);
            CloudRestorePending? pending = _service.ReadPending(Root);
            // 升级的目标由调用方定好，只列这一个；修复时列官方能给的所有版本。
            List<CloudRestoreTarget> tags = _fixedTag is not null
                ? [new CloudRestoreTarget { Tag = _fixedTag }]
                : [.. await _service.GetTargetsAsync(Root, CancellationToken.None)];
            if (tags.Count == 0)
            {
                StatusText.Text = "官方没有返回可用的版本，稍后再试。";
                return;
            }

            foreach (var target in tags)
            {
                TargetBox.Items.Add(new ComboBoxItem
                {
                    Content = target.IsCurrent ? target.Tag + "　（官方最新）" : target.Tag,
                    Tag = target.Tag,
                });
            }
            // 有没跑完的还原就接着它；否则修复默认选本地版本，官方没有这一版时选最新。
            string? preferred = pending?.Tag ?? installed;
            int index = tags.FindIndex(target => GameInstallationReader.IsSameVersion(target.Tag, preferred));
            TargetBox.SelectedIndex = Math.Max(0, index);
            TargetBox.IsEnabled = _fixedTag is null;

            StatusText.Text = pending is not null
                ? $"发现上次没做完的还原：目标 {pending.Tag}，已完成 {pending.DoneFiles} / {pending.TotalFiles} 个文件。检查差异后会接着下载。"
                : $"本地版本 {installed ?? "未知"}。先和官方文件对比，确认后再动手。";
            if (pending is not null && !GameInstallationReader.IsSameVersion(pending.Tag, SelectedTag))
            {
                StatusText.Text += "\n目标版本和上次不同，开始后会放弃上次的进度。";
            }
            IsPrimaryButtonEnabled = true;
        }
        catch (Exception ex)
        {
            StatusText.Text = "读取官方版本失败：" + ex.Message;
            LogService.Warn("读取云端还原目标失败: " + ex.Message);
        }
    }

    private void TargetBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (_running || _done) return;
        // 换了目标，之前的方案作废，回到“检查差异”。
        _plan = null;
        PlanText.Visibility = Visibility.Collapsed;
        ChangesText.Visibility = Visibility.Collapsed;
        PrimaryButtonText = "检查差异";
    }

    private async void ContentDialog_PrimaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        if (_done) return;

        // 工作期间对话框保持打开；完成后的“完成”按钮走上面的 return，正常关闭。
        args.Cancel = true;
        if (_running) return;
        string? tag = SelectedTag;
        if (string.IsNullOrWhiteSpace(tag) || string.IsNullOrWhiteSpace(Root)) return;
        if (GameLauncherService.GetRunningProcess(_settings.Region) is not null)
        {
            StatusText.Text = Lang.GameUpdate_GameRunning;
            return;
        }

        ContentDialogButtonClickDeferral deferral = args.GetDeferral();
        _running = true;
        IsPrimaryButtonEnabled = false;
        TargetBox.IsEnabled = false;
        CloseButtonText = Lang.Ldiff_Cancel;
        _cts = new CancellationTokenSource();
        try
        {
            if (_plan is null) await PlanAsync(Root, tag, _cts.Token);
            else await ApplyAsync(Root, _plan, _cts.Token);
        }
        catch (OperationCanceledException)
        {
            StatusText.Text = Lang.Ldiff_Cancelled;
            if (_closeAfterCancellation) Hide();
        }
        catch (CloudRestoreException ex)
        {
            // 部分文件没能还原：进度已记下，再点一次接着下载。
            var result = ex.Result;
            StatusText.Text = $"{ex.Message}\n已替换 {result.Replaced}、补回 {result.Restored}、移出 {result.Quarantined} 个文件。";
            LogService.Warn("云端还原未完成: " + ex.Message);
        }
        catch (Exception ex)
        {
            StatusText.Text = "云端还原失败：" + ex.Message;
            LogService.Error("云端还原失败", ex);
        }
        finally
        {
            _running = false;
            _cts?.Dispose();
            _cts = null;
            RestoreProgressBar.IsIndeterminate = false;
            if (!_done)
            {
                CloseButtonText = Lang.Ldiff_Close;
                IsPrimaryButtonEnabled = true;
                TargetBox.IsEnabled = _fixedTag is null;
            }
            deferral.Complete();
        }
    }

    private async Task PlanAsync(string root, string tag, CancellationToken ct)
    {
        RestoreProgressBar.IsIndeterminate = true;
        ProgressText.Text = string.Empty;
        var status = new Progress<string>(text => StatusText.Text = text);
        var progress = new Progress<double>(ratio =>
        {
            RestoreProgressBar.IsIndeterminate = false;
            RestoreProgressBar.Value = Math.Clamp(ratio * 100, 0d, 100d);
        });
        var plan = await _service.PlanAsync(root, tag, ((IProgress<string>)status).Report, progress, ct);
        RestoreProgressBar.Value = 0;
        _plan = plan;

        if (!plan.HasWork)
        {
            // 没有要动的文件（或上次的还原其实已经做完）：只收尾，写回版本号、清掉进度记录。
            await _service.FinalizeVersionAsync(root, tag, ct);
            SaveVersion(tag);
            _done = true;
            StatusText.Text = $"本地文件已和官方 {tag} 一致，版本号已写回。";
            PrimaryButtonText = Lang.Ldiff_Done;
            CloseButtonText = string.Empty;
            IsPrimaryButtonEnabled = true;
            return;
        }

        string text = $"目标 {plan.Tag}（本地 {plan.CurrentVersion ?? "未知"}）：替换 {plan.ReplaceCount}、补回 {plan.RestoreCount}、移出多余 {plan.ExtraCount} 个文件，需下载 {FormatSize(plan.DownloadBytes)}。";
        foreach (var usage in plan.Usages)
        {
            text += $"\n· {usage.Name}：{usage.FileCount} 个文件中缺 {usage.MissingCount} 个，下载 {FormatSize(usage.DownloadBytes)}";
        }
        if (_service.AccelSourceRegion is not null && _service.LastPlanAccelBytes > 0)
        {
            text += $"\n其中 {FormatSize(_service.LastPlanAccelBytes)} 可从{(_service.AccelSourceRegion == ServerRegionType.CN ? "国服" : "国际服")}加速下载。";
        }
        if (plan.IsWholePackage)
        {
            text += "\n差异已接近整个游戏，直接重新安装可能更快。";
        }
        PlanText.Text = text;
        PlanText.Visibility = Visibility.Visible;

        var changes = plan.Changes.ToList();
        ChangesText.Text = string.Join("\n", changes.Take(PreviewLimit).Select(item => KindLabel(item.Kind) + "  " + item.RelativePath))
            + (changes.Count > PreviewLimit ? $"\n……另有 {changes.Count - PreviewLimit} 个" : string.Empty);
        ChangesText.Visibility = Visibility.Visible;
        StatusText.Text = "确认无误后开始。多余文件会移到游戏目录下的 .nahida/quarantine，不会删除。";
        PrimaryButtonText = _upgrade ? "开始升级" : "开始还原";
    }

    private async Task ApplyAsync(string root, CloudRestorePlan plan, CancellationToken ct)
    {
        RestoreProgressBar.IsIndeterminate = true;
        var status = new Progress<string>(text => StatusText.Text = text);
        var transfer = new Progress<CloudRestoreProgress>(value =>
        {
            RestoreProgressBar.IsIndeterminate = false;
            RestoreProgressBar.Value = value.Fraction * 100;
            string remaining = value.Remaining is { } left ? $" · 剩余约 {left:hh\\:mm\\:ss}" : string.Empty;
            ProgressText.Text = $"{FormatSize(value.Downloaded)} / {FormatSize(value.Total)} · {FormatSize((long)value.BytesPerSecond)}/s{remaining}";
        });
        CloudRestoreResult result = await _service.ApplyAsync(root, plan, ((IProgress<string>)status).Report, null, ct, transfer);
        await _service.FinalizeVersionAsync(root, plan.Tag, ct);
        string version = result.VersionAfter ?? plan.Tag;
        SaveVersion(version);

        _done = true;
        RestoreProgressBar.Value = 100;
        StatusText.Text = $"完成：替换 {result.Replaced}、补回 {result.Restored}、移出 {result.Quarantined} 个文件，当前版本 {version}。"
            + (result.QuarantineDirectory is null ? string.Empty : "\n移出的文件在 " + result.QuarantineDirectory);
        PrimaryButtonText = Lang.Ldiff_Done;
        CloseButtonText = string.Empty;
        IsPrimaryButtonEnabled = true;
    }

    private void SaveVersion(string version)
    {
        AppSettings.Update(settings => settings.GameVersion = version);
        _settings.GameVersion = version;
        GameInstallPathChangedMessage.Send();
    }

    private static string KindLabel(CloudRestoreKind kind) => kind switch
    {
        CloudRestoreKind.Replace => "替换",
        CloudRestoreKind.Restore => "补回",
        CloudRestoreKind.Extra => "移出",
        _ => "不变",
    };

    private static string FormatSize(long bytes)
    {
        string[] units = ["B", "KB", "MB", "GB", "TB"];
        double value = bytes;
        int unit = 0;
        while (value >= 1024 && unit < units.Length - 1)
        {
            value /= 1024;
            unit++;
        }
        return unit == 0 ? $"{bytes} B" : $"{value:F1} {units[unit]}";
    }

    private void ContentDialog_Closing(ContentDialog sender, ContentDialogClosingEventArgs args)
    {
        // 运行中关闭只发取消，取消分支结束后再关。
        if (!_running) return;
        args.Cancel = true;
        _closeAfterCancellation = true;
        _cts?.Cancel();
    }
}
