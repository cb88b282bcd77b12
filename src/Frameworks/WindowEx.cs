using System;
using Microsoft.UI.Xaml;
using WinRT.Interop;

namespace RalmeMex.Frameworks;

/// <summary>
/// 启动器窗口的基类：提供窗口句柄与当前 DPI 缩放。
/// </summary>
public class WindowEx : Window
{
    public WindowEx()
    {
        WindowHandle = WindowNative.GetWindowHandle(this);
    }

    /// <summary>Win32 窗口句柄。</summary>
    public IntPtr WindowHandle { get; }

    /// <summary>当前显示器的缩放比例（1.0 = 96 DPI）。</summary>
    public double UIScale => WindowHandle == IntPtr.Zero ? 1d : GetDpiForWindow(WindowHandle) / 96d;

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern uint GetDpiForWindow(IntPtr hwnd);
}
