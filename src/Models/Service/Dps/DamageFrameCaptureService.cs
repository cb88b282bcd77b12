using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using RalmeMex.Models.Config;

namespace RalmeMex.Models.Service.Dps;

/// <summary>截取游戏窗口客户区的画面（窗口自身内容，不含盖在上面的 DPS 悬浮窗）。</summary>
public sealed class DamageFrameCaptureService
{
    private const uint PwClientOnly = 1, PwRenderFullContent = 2;

    [StructLayout(LayoutKind.Sequential)]
    private struct Rect { public int Left, Top, Right, Bottom; }

    [DllImport("user32.dll")]
    private static extern bool GetClientRect(nint hWnd, out Rect rect);

    [DllImport("user32.dll")]
    private static extern bool IsIconic(nint hWnd);

    [DllImport("user32.dll")]
    private static extern bool PrintWindow(nint hWnd, nint hdc, uint flags);

    /// <summary>游戏未运行、最小化或截取失败时返回 null。</summary>
    public Bitmap? CaptureGameWindow()
    {
        using var game = GameLauncherService.GetRunningProcess(AppSettings.Load().Region);
        var hwnd = game?.MainWindowHandle ?? 0;
        if (hwnd == 0 || IsIconic(hwnd) || !GetClientRect(hwnd, out var rect)) return null;
        int width = rect.Right - rect.Left, height = rect.Bottom - rect.Top;
        if (width <= 0 || height <= 0) return null;
        // 24 bpp: GDI leaves no alpha, and an alpha of 0 would turn the OCR's PNG round trip black.
        var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
        bool ok;
        using (var graphics = Graphics.FromImage(bitmap))
        {
            var hdc = graphics.GetHdc();
            try { ok = PrintWindow(hwnd, hdc, PwClientOnly | PwRenderFullContent); }
            finally { graphics.ReleaseHdc(hdc); }
        }
        if (ok) return bitmap;
        bitmap.Dispose();
        return null;
    }
}
