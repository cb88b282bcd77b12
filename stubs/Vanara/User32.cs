// Stands in for Vanara.PInvoke.User32 (not served here): DllImport declarations of user32.dll for just the members the code calls.
using System.Runtime.InteropServices;

namespace Vanara.PInvoke;

public static partial class User32
{
    public enum WindowLongFlags
    {
        GWL_STYLE = -16,
    }

    [Flags]
    public enum WindowStyles : uint
    {
        WS_BORDER = 0x00800000,
        WS_CAPTION = 0x00C00000,
    }

    public enum WindowMessage : uint
    {
        WM_NCLBUTTONDOWN = 0x00A1,
    }

    // The *Ptr entry points exist in 64-bit user32 only; the program runs as a 64-bit process.
    [DllImport("user32.dll", EntryPoint = "GetWindowLongPtrW", SetLastError = true)]
    public static extern nint GetWindowLongPtr(nint hWnd, WindowLongFlags nIndex);

    [DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW", SetLastError = true)]
    public static extern nint SetWindowLong(nint hWnd, WindowLongFlags nIndex, nint dwNewLong);
}
