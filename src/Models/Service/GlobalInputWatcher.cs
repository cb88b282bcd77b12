using System.Runtime.InteropServices;
using Microsoft.UI.Dispatching;
using RalmeMex.Models.Config;

namespace RalmeMex.Models.Service;

public enum HotkeyKind
{
    Keyboard
}

/// <summary>一个全局热键：种类与虚拟键码。</summary>
public sealed class HotkeyBinding
{
    public HotkeyKind Kind { get; init; }
    public int VirtualKey { get; init; }
}

/// <summary>
/// 全局热键监听：低级键盘钩子，只旁听不拦截。按下绑定的键时在启动它的 UI 线程上触发 Triggered。
/// </summary>
public sealed class GlobalInputWatcher
{
    private const int WhKeyboardLl = 13, WmKeyDown = 0x0100, WmKeyUp = 0x0101, WmSysKeyDown = 0x0104, WmSysKeyUp = 0x0105;

    private delegate nint HookProc(int code, nint wParam, nint lParam);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern nint SetWindowsHookEx(int idHook, HookProc proc, nint hMod, uint threadId);

    [DllImport("user32.dll")]
    private static extern bool UnhookWindowsHookEx(nint hook);

    [DllImport("user32.dll")]
    private static extern nint CallNextHookEx(nint hook, int code, nint wParam, nint lParam);

    [DllImport("user32.dll")]
    private static extern int GetMessage(out Msg msg, nint hWnd, uint min, uint max);

    [DllImport("user32.dll")]
    private static extern nint GetForegroundWindow();

    [DllImport("user32.dll")]
    private static extern uint GetWindowThreadProcessId(nint hWnd, out uint processId);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern nint GetModuleHandle(string? name);

    [StructLayout(LayoutKind.Sequential)]
    private struct Msg { public nint Hwnd; public uint Message; public nint WParam, LParam; public uint Time; public int X, Y; }

    private readonly object _gate = new();
    private HotkeyBinding? _binding;
    private DispatcherQueue? _dispatcher;
    private HookProc? _proc;
    private Thread? _thread;
    private bool _down;

    public static GlobalInputWatcher Shared { get; } = new();

    /// <summary>只在游戏窗口处于前台时触发。</summary>
    public bool OnlyWhenGameActive { get; set; }

    public event Action? Triggered;

    public void UpdateBinding(HotkeyBinding binding) => _binding = binding;

    /// <summary>首次调用时装上钩子；之后的调用什么也不做。</summary>
    public void EnsureStarted()
    {
        lock (_gate)
        {
            if (_thread is not null) return;
            // Triggered is raised on the caller's thread (the UI thread at start-up) where it has a queue.
            _dispatcher = DispatcherQueue.GetForCurrentThread();
            // The field keeps the delegate alive for as long as the hook uses it.
            _proc = OnHook;
            // The hook runs on its own thread's message loop, so a busy UI thread never delays keyboard input.
            _thread = new Thread(Run) { IsBackground = true, Name = "GlobalInputWatcher" };
            _thread.Start();
        }
    }

    private void Run()
    {
        var hook = SetWindowsHookEx(WhKeyboardLl, _proc!, GetModuleHandle(null), 0);
        if (hook == 0)
        {
            LogService.Warn("全局热键监听启动失败：" + Marshal.GetLastPInvokeError());
            return;
        }
        while (GetMessage(out _, 0, 0, 0) > 0) { }
        UnhookWindowsHookEx(hook);
    }

    private nint OnHook(int code, nint wParam, nint lParam)
    {
        // KBDLLHOOKSTRUCT starts with the virtual-key code.
        if (code >= 0 && _binding is { Kind: HotkeyKind.Keyboard } binding && Marshal.ReadInt32(lParam) == binding.VirtualKey)
        {
            var message = (int)wParam;
            if (message is WmKeyDown or WmSysKeyDown)
            {
                // Auto-repeat sends more key-downs while the key is held; only the first one triggers.
                if (!_down)
                {
                    _down = true;
                    if (_dispatcher is null) Fire();
                    else _dispatcher.TryEnqueue(Fire);
                }
            }
            else if (message is WmKeyUp or WmSysKeyUp)
            {
                _down = false;
            }
        }
        return CallNextHookEx(0, code, wParam, lParam);
    }

    private void Fire()
    {
        if (!OnlyWhenGameActive || IsGameInForeground()) Triggered?.Invoke();
    }

    private static bool IsGameInForeground()
    {
        using var game = GameLauncherService.GetRunningProcess(AppSettings.Load().Region);
        if (game is null) return false;
        GetWindowThreadProcessId(GetForegroundWindow(), out var processId);
        return processId == game.Id;
    }
}
