using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace RalmeMex.Models.Helper;

/// <summary>
/// Win32 open-file dialog owned by a window handle (the WinRT pickers need package identity).
/// </summary>
internal static class FolderPickerHelper
{
    /// <param name="filter">"description|pattern", e.g. "插件包 (*.zip)|*.zip".</param>
    /// <returns>The chosen file, or null when cancelled.</returns>
    public static Task<string?> PickFileAsync(nint hwnd, string filter, string title)
    {
        var ofn = new OpenFileName
        {
            lStructSize = Marshal.SizeOf<OpenFileName>(),
            hwndOwner = hwnd,
            // The API wants pairs separated by NUL and a double NUL at the end.
            lpstrFilter = filter.Replace('|', '\0') + "\0\0",
            lpstrFile = new string('\0', 1024),
            nMaxFile = 1024,
            lpstrTitle = title,
            Flags = OFN_FILEMUSTEXIST | OFN_PATHMUSTEXIST | OFN_NOCHANGEDIR | OFN_EXPLORER,
        };
        string? path = GetOpenFileName(ref ofn) ? ofn.lpstrFile.TrimEnd('\0') : null;
        return Task.FromResult(string.IsNullOrEmpty(path) ? null : path);
    }

    private const int OFN_PATHMUSTEXIST = 0x800;
    private const int OFN_FILEMUSTEXIST = 0x1000;
    private const int OFN_NOCHANGEDIR = 0x8;
    private const int OFN_EXPLORER = 0x80000;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct OpenFileName
    {
        public int lStructSize;
        public nint hwndOwner;
        public nint hInstance;
        public string lpstrFilter;
        public string? lpstrCustomFilter;
        public int nMaxCustFilter;
        public int nFilterIndex;
        public string lpstrFile;
        public int nMaxFile;
        public string? lpstrFileTitle;
        public int nMaxFileTitle;
        public string? lpstrInitialDir;
        public string lpstrTitle;
        public int Flags;
        public short nFileOffset;
        public short nFileExtension;
        public string? lpstrDefExt;
        public nint lCustData;
        public nint lpfnHook;
        public string? lpTemplateName;
        public nint pvReserved;
        public int dwReserved;
        public int FlagsEx;
    }

    [DllImport("comdlg32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetOpenFileNameW", SetLastError = true)]
    private static extern bool GetOpenFileName(ref OpenFileName ofn);
}
