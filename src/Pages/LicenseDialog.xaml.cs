/*
 * Shows a modal activation dialog that takes license text, either pasted into a text box or read
 * from a picked file, and passes it to LicenseService.ActivateAsync, showing the reported progress
 * in a five-row step list. EnsureAsync is the entry point: it re-verifies the saved license first
 * and shows the dialog only when that check fails, then returns Succeeded after the dialog closes.
 * Clicking the primary button holds the dialog open with a deferral while RunAsync works. OnStage
 * moves each stage onto the UI thread and records it in _currentStep, which MarkFailed uses to
 * flag the failing row and HideError resets when the input changes. _busy and SetBusy lock the
 * inputs so a second verification cannot start while one is running.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;
using Windows.System;
using WinRT.Interop;

namespace RalmeMex.Pages;

/// <summary>
/// 激活授权弹窗:选择/粘贴授权 → 分步校验 → 验证成功。
/// </summary>
public sealed partial class LicenseDialog : ContentDialog
{
    private readonly Window _owner;
    /// <summary>
    /// Window handle of the owner, needed to bind the file picker to this desktop window.
    /// </summary>
    private readonly nint _hwnd;
    /// <summary>
    /// Step number last reported by OnStage, where 0 means no run is shown; MarkFailed reads it and
    /// HideError clears it.
    /// </summary>
    private int _currentStep;
    /// <summary>
    /// True while RunAsync is in progress; further primary-button clicks then only keep the dialog
    /// open.
    /// </summary>
    private bool _busy;

    /// <summary>验证是否通过。</summary>
    public bool Succeeded { get; private set; }

    public LicenseDialog(Window owner)
    {
        this.InitializeComponent();
        _owner = owner;
        _hwnd = WindowNative.GetWindowHandle(owner);
        // A ContentDialog needs a XamlRoot to show, so it is copied only when the window content
        // is a FrameworkElement that already has one.
        if (owner.Content is FrameworkElement root && root.XamlRoot is not null)
            XamlRoot = root.XamlRoot;
        FitToWindow(owner);
        // Starts disabled because the text box is empty; LicenseBox_TextChanged and SetBusy enable
        // it again.
        IsPrimaryButtonEnabled = false;
        PrimaryButtonClick += LicenseDialog_PrimaryButtonClick;
        Opened += (_, _) => LicenseBox.Focus(FocusState.Programmatic);
    }

    /// <summary>
    /// 启动时的授权关：授权检查开启时复核本机授权，不通过就弹出激活弹窗，直到激活成功（true）
    /// 或用户取消（false）。<paramref name="owner"/> 须已显示并加载完内容。
    /// </summary>
    public static async Task<bool> EnsureAsync(Window owner)
    {
        // With the check switched off, nothing is verified and startup continues.
        if (!AppFeatures.LicenseCheckEnabled) return true;
        var saved = await LicenseService.VerifySavedAsync();
        if (saved.Ok) return true;
        LogService.Info("本机授权未通过校验：" + saved.Message);
        var dialog = new LicenseDialog(owner);
        await dialog.ShowAsync();
        return dialog.Succeeded;
    }

    /// <summary>
    /// 把弹窗宽度自适应到主窗口:以窗口可用宽度为基准留出一圈边距,
    /// 同时夹在 320~404 之间。
    /// </summary>
    private void FitToWindow(Window owner)
    {
        try
        {
            var hostWidth = owner.Content is FrameworkElement fe && fe.ActualWidth > 0
                ? fe.ActualWidth
                : 540;
            // A 700-wide host gives 604, clamped to 404; the 540 fallback gives 444, also clamped
            // to 404; a 380-wide host gives 284, raised to 320.
            Body.Width = Math.Clamp(hostWidth - 96, 320, 404);
        }
        catch (Exception ex)
        {
            LogService.Debug("授权弹窗宽度自适应失败: " + ex.Message);
        }
    }

    private void LicenseBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Editing the input clears the error bar and any progress or failure marks left by an
        // earlier attempt.
        HideError();
        IsPrimaryButtonEnabled = !string.IsNullOrWhiteSpace(LicenseBox.Text);
    }

    private async void BrowseButton_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var picker = new Windows.Storage.Pickers.FileOpenPicker
            {
                SuggestedStartLocation = Windows.Storage.Pickers.PickerLocationId.Desktop,
                ViewMode = Windows.Storage.Pickers.PickerViewMode.List,
            };
            // 授权文件特征扩展名仅 .klkey;保留 .txt 便于用户手动改后缀的多种存档形态与
            // 已从浏览器下载的文件(部分浏览器/Chromium 系对未知 MIME 的下载会自动改名为 .txt)。
            picker.FileTypeFilter.Add(".klkey");
            picker.FileTypeFilter.Add(".txt");
            // Desktop WinUI pickers must be given a window handle before they can be shown.
            WinRT.Interop.InitializeWithWindow.Initialize(picker, _hwnd);

            var file = await picker.PickSingleFileAsync();
            if (file is null)
                return;

            // .klkey 是合法的 base64 文本,亦可被文本编辑器打开。
            var content = await Windows.Storage.FileIO.ReadTextAsync(file);
            LicenseBox.Text = content.Trim();
            HideError();
            LicenseBox.Focus(FocusState.Programmatic);
        }
        catch (Exception ex)
        {
            LogService.Warn("选择授权文件失败: " + ex.Message);
            ShowError("无法读取该文件，请确认文件完整后重试。");
        }
    }

    private async void HelpLink_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            await Launcher.LaunchUriAsync(new Uri("https://launcher.example/launcher-auth"));
        }
        catch (Exception ex)
        {
            LogService.Debug("打开授权说明页失败: " + ex.Message);
        }
    }

    private async void LicenseDialog_PrimaryButtonClick(
        ContentDialog sender,
        ContentDialogButtonClickEventArgs args)
    {
        if (_busy)
        {
            args.Cancel = true;
            return;
        }
        // The deferral makes the dialog wait for the async result, and Cancel is set first so the
        // dialog stays open unless RunAsync reports success.
        var deferral = args.GetDeferral();
        args.Cancel = true;
        try
        {
            var ok = await RunAsync();
            // On success Cancel becomes false and the dialog closes once the deferral completes.
            args.Cancel = !ok;
        }
        catch (Exception ex)
        {
            LogService.Error("授权验证异常", ex);
            ShowError("验证过程中出现异常：" + ex.Message);
            args.Cancel = true;
        }
        finally
        {
            deferral.Complete();
        }
    }

    private async Task<bool> RunAsync()
    {
        var text = LicenseBox.Text?.Trim() ?? string.Empty;
        if (text.Length == 0)
        {
            ShowError("请先选择授权文件，或粘贴授权码。");
            return false;
        }

        HideError();
        // Resets the rows before the run so marks from a previous attempt do not remain.
        _currentStep = 0;
        UpdateSteps(0);
        SetBusy(true);
        try
        {
            var result = await LicenseService.ActivateAsync(text, OnStage);
            if (!result.Ok)
            {
                // MarkFailed runs before ShowError, and ShowError leaves the rows alone, so the
                // orange-red mark on the step that was reached stays visible.
                MarkFailed(result.Message);
                ShowError(string.IsNullOrWhiteSpace(result.Message) ? "授权失败，请重试。" : result.Message);
                return false;
            }
            // Marks every row done, whatever stage callbacks have been processed so far.
            UpdateSteps(5, true);
            Succeeded = true;
            return true;
        }
        finally
        {
            // Runs on success, failure and exceptions, so the inputs are always unlocked again.
            SetBusy(false);
        }
    }

    /// <summary>校验进度回调(非 UI 线程),在此切换回 UI 线程刷新步骤。</summary>
    private void OnStage(LicenseStage stage, string message)
    {
        // The work is queued on the dialog's dispatcher; if TryEnqueue fails, this update is
        // dropped.
        DispatcherQueue.TryEnqueue(() =>
        {
            // 映射阶段 → 校验步骤号(1=格式 · 2=签名 · 3=服务端信任 · 4=激活 · 5=写入)。
            _currentStep = stage switch
            {
                LicenseStage.Format => 1,
                LicenseStage.Signature => 2,
                LicenseStage.ServerTrust => 3,
                LicenseStage.Activate => 4,
                LicenseStage.Save => 5,
                LicenseStage.Done => 5,
                _ => 1,
            };
            // Save and Done both map to step 5, but only Done passes allDone, so Save shows row 5
            // as in progress while Done ticks all rows; unknown stages fall back to row 1.
            UpdateSteps(_currentStep, stage == LicenseStage.Done);
        });
    }

    /// <summary>
    /// 刷新五段式进度:step 1~5,
    /// <paramref name="current"/> 之前为完成(打勾),当前为进行中(转圈),之后为未开始(灰色).
    /// <paramref name="allDone"/> 为真时五段全部打勾.
    /// </summary>
    private void UpdateSteps(int current, bool allDone = false)
    {
        for (var i = 1; i <= 5; i++)
        {
            var icon = i switch { 1 => Step1Icon, 2 => Step2Icon, 3 => Step3Icon, 4 => Step4Icon, _ => Step5Icon };
            var text = i switch { 1 => Step1Text, 2 => Step2Text, 3 => Step3Text, 4 => Step4Text, _ => Step5Text };

            // For current = 3, rows 1 and 2 are done, row 3 is active and rows 4 and 5 are idle;
            // current = 0 leaves all five idle because active also requires current > 0.
            var done = allDone || i < current;
            var active = !allDone && i == current && current > 0;
            if (done)
            {
                icon.Glyph = "\uE73E"; // CheckMark
                icon.Opacity = 1;
                icon.Foreground = new SolidColorBrush(Microsoft.UI.Colors.LightGreen);
                text.Opacity = 0.85;
            }
            else if (active)
            {
                icon.Glyph = "\uE895"; // Sync(转圈)
                icon.Opacity = 1;
                icon.Foreground = new SolidColorBrush(Microsoft.UI.Colors.DeepSkyBlue);
                text.Opacity = 1;
            }
            else
            {
                icon.Glyph = "\uE738"; // Remove
                icon.Opacity = 0.35;
                // Clearing the foreground removes colours set by MarkFailed or by the done and
                // active states.
                icon.ClearValue(FontIcon.ForegroundProperty); // 回退到默认前景色
                text.Opacity = 0.55;
                text.ClearValue(TextBlock.ForegroundProperty);
            }
        }
    }

    /// <summary>把失败发生的那一行标为失败(橙红叉),便于终端用户判断是哪一步出错。</summary>
    private void MarkFailed(string message)
    {
        // If no stage was reported before the failure, the first row is marked.
        var step = _currentStep <= 0 ? 1 : _currentStep;
        var icon = step switch { 1 => Step1Icon, 2 => Step2Icon, 3 => Step3Icon, 4 => Step4Icon, _ => Step5Icon };
        var text = step switch { 1 => Step1Text, 2 => Step2Text, 3 => Step3Text, 4 => Step4Text, _ => Step5Text };
        icon.Glyph = "\uE711"; // ChromeClose
        icon.Opacity = 1;
        icon.Foreground = new SolidColorBrush(Microsoft.UI.Colors.OrangeRed);
        text.Opacity = 1;
        text.Foreground = new SolidColorBrush(Microsoft.UI.Colors.OrangeRed);
    }

    private void SetBusy(bool busy)
    {
        _busy = busy;
        // Enabling the button again still requires non-blank text, the same rule
        // LicenseBox_TextChanged applies.
        IsPrimaryButtonEnabled = !busy && !string.IsNullOrWhiteSpace(LicenseBox.Text);
        PrimaryButtonText = busy ? "验证中…" : "开始验证";
        BrowseButton.IsEnabled = !busy;
        LicenseBox.IsEnabled = !busy;
    }

    private void ShowError(string message)
    {
        ErrorBar.Message = message;
        ErrorBar.IsOpen = true;
    }

    private void HideError()
    {
        ErrorBar.IsOpen = false;
        // Rows are reset only after a run has shown progress, so typing before any attempt leaves
        // them untouched.
        if (_currentStep > 0)
        {
            _currentStep = 0;
            UpdateSteps(0);
        }
    }
}
