using System.Threading;
using Microsoft.UI.Xaml;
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

    protected override void OnLaunched(LaunchActivatedEventArgs args)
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

        // Start-up work (sign-in, first run, background services) runs here, before and after the window.
        var window = new MainWindow();
        MainWindow = window;
        window.Closed += (_, _) =>
        {
            DpsOverlayWindow.CloseIfOpen();
            BackgroundMusic.Stop();
        };
        window.Activate();
        DpsHotkeyService.Start();
        _ = BackgroundMusic.EnsureStartedAsync();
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
