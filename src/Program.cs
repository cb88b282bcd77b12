using System.Runtime.CompilerServices;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using RalmeMex.Models.Service;

namespace RalmeMex;

/// <summary>
/// 程序入口：带自检参数时无界面跑完自检并以结果退出，否则启动 WinUI 应用。
/// </summary>
public static class Program
{
    [STAThread]
    public static int Main(string[] args)
    {
        // The self-tests read the process command line themselves and never touch WinUI.
        if (SponsorSelfTest.IsRequested()) return SponsorSelfTest.Run();
        if (CloudRestoreSelfTest.IsRequested()) return CloudRestoreSelfTest.Run();

        StartApplication();
        return 0;
    }

    /// <summary>What the XAML compiler's generated Main does; kept apart so the self-tests load no WinUI type.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void StartApplication()
    {
        WinRT.ComWrappersSupport.InitializeComWrappers();
        Application.Start(p =>
        {
            var context = new DispatcherQueueSynchronizationContext(DispatcherQueue.GetForCurrentThread());
            SynchronizationContext.SetSynchronizationContext(context);
            _ = new App();
        });
    }
}
