using System.Threading;
using Microsoft.UI.Xaml;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;
using RalmeMex.Models.Service.Dps;
using RalmeMex.Pages;

namespace RalmeMex;

/// <summary>
/// 应用程序：单实例锁、启动流程与主窗口。
/// </summary>
public partial class App : Application
{
    private const string SingleInstanceName = @"Local\ColumbiaLauncher.SingleInstance";

    private static Mutex? _singleInstance;

    public App()
    {
        InitializeComponent();
    }

    public static Window? MainWindow { get; set; }

    protected override async void OnLaunched(LaunchActivatedEventArgs args)
    {
        // A second start ends itself; the running one keeps its window.
        _singleInstance = new Mutex(true, SingleInstanceName, out bool createdNew);
        if (!createdNew)
        {
            _singleInstance.Dispose();
            _singleInstance = null;
            Exit();
            return;
        }

        // 自动登录：用本机记住的令牌向论坛校验一次。
        await AuthSession.TryRestoreAsync();

        // 要求论坛账号而没有登录态时，先开登录窗口，登录成功后才开主窗口。
        // 授权关放在最先打开的窗口上：登录时授权已就绪，登录窗口才能把它绑定到账号。
        LoginWindow? login = null;
        if (AppFeatures.RequireForumLogin && !AuthSession.IsLoggedIn)
        {
            login = new LoginWindow();
            login.Activate();
            await XamlRootAsync(login);
            if (!await LicenseDialog.EnsureAsync(login) || !await login.SignedIn)
            {
                Exit();
                return;
            }
        }

        // Start-up work (background services) runs here, before and after the window.
        var window = new MainWindow();
        MainWindow = window;
        window.Closed += (_, _) =>
        {
            DpsOverlayWindow.CloseIfOpen();
            ScreenshotService.Stop();
            BackgroundMusic.Stop();
        };
        window.Activate();
        login?.Close();
        var settings = AppSettings.Load();
        if (settings.StartupSoundEnabled) StartupSoundService.TryPlay(settings.StartupSoundPath ?? string.Empty);

        // 首次运行：授权（没经过登录窗口时）与免责协议，不通过就退出；之后只播放一次新手引导。
        var root = await XamlRootAsync(window);
        if ((login is null && !await LicenseDialog.EnsureAsync(window))
            || !await FirstRunAgreementDialog.EnsureAsync(root))
        {
            Exit();
            return;
        }
        DpsHotkeyService.Start();
        ScreenshotService.Start();
        _ = BackgroundMusic.EnsureStartedAsync();
        _ = ShowBetaBackgroundAsync(window);
        await window.PlayIntroTourOnceAsync();
    }

    /// <summary>测试版用户的专属背景：下载缓存好之后换到窗口上。</summary>
    private static async Task ShowBetaBackgroundAsync(MainWindow window)
    {
        await BetaChannel.EnsureBackgroundAsync();
        window.RefreshBetaAppearance();
    }

    /// <summary>窗口内容加载完成后的 XamlRoot（弹窗要挂在它上面）。</summary>
    private static Task<XamlRoot> XamlRootAsync(Window window)
    {
        var content = (FrameworkElement)window.Content;
        if (content.XamlRoot is not null) return Task.FromResult(content.XamlRoot);
        var loaded = new TaskCompletionSource<XamlRoot>();
        content.Loaded += (_, _) => loaded.TrySetResult(content.XamlRoot);
        return loaded.Task;
    }

    /// <summary>
    /// 释放单实例锁，好让紧接着启动的新进程（更新或重启）不被当成第二个实例。
    /// 必须在持有锁的 UI 线程上调用。
    /// </summary>
    public static void ReleaseSingleInstanceForUpdate()
    {
        if (_singleInstance is null) return;
        _singleInstance.ReleaseMutex();
        _singleInstance.Dispose();
        _singleInstance = null;
    }
}
