/*
 * Polls a configurable global hotkey on a background task and, on each fresh press, grabs the
 * primary screen through GDI and writes it to disk as a PNG it builds itself. Start loads settings
 * through Reload, then runs CheckHotkey every 120 ms until Stop cancels the shared token source;
 * Restart chains the two so changed settings take effect. CaptureNow copies the screen into a
 * memory bitmap, reads top-down 32-bit pixels with GetDIBits and hands them to EncodePng.
 * EncodePng adds a filter byte to each row, zlib-compresses the rows and wraps them in IHDR, IDAT
 * and IEND chunks, each ending in a table-driven CRC-32. Key state is only read, never injected.
 */
using RalmeMex.Models.Config;

namespace RalmeMex.Models.Service;

/// 全局截图热键。默认 Ctrl+Alt+S → 整屏 PNG，低级钩子不注入。
public static class ScreenshotService
{
    private const int VkControl = 0x11, VkShift = 0x10, VkMenu = 0x12;
    private static CancellationTokenSource? _cts;
    private static bool _enabled;
    /// <summary>
    /// Virtual-key codes that must all be held at once; Reload replaces this array with the result
    /// of ParseHotkey.
    /// </summary>
    private static int[] _keys = [VkControl, VkMenu, 0x53];
    /// <summary>
    /// Records whether the full combination was held on the previous poll, so a held chord fires
    /// once rather than on every tick.
    /// </summary>
    private static bool _wasDown;
    /// <summary>
    /// Time of the last capture; CheckHotkey waits until more than 800 ms have passed since this
    /// before it fires again.
    /// </summary>
    private static DateTime _lastShot = DateTime.MinValue;

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern short GetAsyncKeyState(int vKey);
    // ---------------- P/Invoke（GDI 整屏 → 自建 PNG）----------------
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern int GetSystemMetrics(int index);

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern nint GetDC(nint hWnd);

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern int ReleaseDC(nint hWnd, nint hDc);

    [System.Runtime.InteropServices.DllImport("gdi32.dll")]
    private static extern nint CreateCompatibleDC(nint hdc);

    [System.Runtime.InteropServices.DllImport("gdi32.dll")]
    private static extern nint CreateCompatibleBitmap(nint hdc, int w, int h);

    [System.Runtime.InteropServices.DllImport("gdi32.dll")]
    private static extern nint SelectObject(nint hdc, nint obj);

    [System.Runtime.InteropServices.DllImport("gdi32.dll")]
    private static extern bool BitBlt(nint dst, int x, int y, int w, int h, nint src, int sx, int sy, uint rop);

    [System.Runtime.InteropServices.DllImport("gdi32.dll")]
    private static extern int GetDIBits(nint hdc, nint bmp, uint start, uint lines, byte[] bits, ref BitmapInfoHeader info, uint usage);

    [System.Runtime.InteropServices.DllImport("gdi32.dll")]
    private static extern bool DeleteObject(nint obj);

    [System.Runtime.InteropServices.DllImport("gdi32.dll")]
    private static extern bool DeleteDC(nint hdc);

    private const uint SrcCopy = 0x00CC0020;

    // ---------------- 状态与生命周期 ----------------
    public static string DirectoryPath
    {
        get
        {
            // Settings are reloaded on each access, and a null, empty or whitespace-only value
            // falls back to the local Screenshots folder.
            var configured = AppSettings.Load().ScreenshotDirectory?.Trim() ?? string.Empty;
            return string.IsNullOrWhiteSpace(configured) ? AppPaths.Local("Screenshots") : configured;
        }
    }

    /// <summary>
    /// Used only for the startup log; the keys actually polled come from ParseHotkey through
    /// Reload.
    /// </summary>
    public static string HotkeyName => AppSettings.Load().ScreenshotHotkey ?? "Ctrl+Alt+S";

    /// <summary>应用启动时注册全局截图热键监听。</summary>
    public static void Start()
    {
        Reload();
        // A non-null token source means a loop is already running, so a second Start does not
        // launch another; Restart clears it first through Stop.
        if (_cts != null || !_enabled)
        {
            return;
        }

        _cts = new CancellationTokenSource();
        var ct = _cts.Token;
        _ = Task.Run(async () =>
        {
            try
            {
                while (!ct.IsCancellationRequested)
                {
                    CheckHotkey();
                    // Passing the token lets Stop end the wait at once through
                    // OperationCanceledException instead of waiting out the delay.
                    await Task.Delay(120, ct).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                // 停止监听时取消后台等待，属于正常流程。
            }
            catch (Exception ex)
            {
                LogService.Warn("截图热键监听中止：" + ex.Message);
            }
        }, ct);
        LogService.Info("截图热键已启用：" + HotkeyName + " → " + DirectoryPath);
    }

    public static void Stop()
    {
        _cts?.Cancel();
        _cts?.Dispose();
        _cts = null;
        // Clearing the flag also makes any poll already under way return early in CheckHotkey.
        _enabled = false;
    }

    public static void Reload()
    {
        var s = AppSettings.Load();
        _enabled = s.ScreenshotHotkeyEnabled;
        _keys = ParseHotkey(s.ScreenshotHotkey);
    }

    public static void Restart()
    {
        Stop();
        Start();
    }

    /// <summary>
    /// Matches substrings after removing spaces and upper-casing, in this order: print-screen
    /// names, then F12, then Ctrl+Shift+S. Anything else, including null, gets the Ctrl+Alt+S
    /// codes. Each check is reached only if the earlier ones miss, so "Shift+F12" yields the single
    /// F12 code.
    /// </summary>
    internal static int[] ParseHotkey(string? name)
    {
        var n = (name ?? "Ctrl+Alt+S").Replace(" ", string.Empty).ToUpperInvariant();
        if (n.Contains("PRINTSCREEN") || n.Contains("PRTSC"))
        {
            return [0x2C];
        }

        if (n.Contains("F12"))
        {
            return [0x7B];
        }

        if (n.Contains("CTRL+SHIFT+S"))
        {
            return [VkControl, VkShift, 0x53];
        }

        return [VkControl, VkMenu, 0x53];
    }

    private static void CheckHotkey()
    {
        if (!_enabled || _keys.Length == 0)
        {
            return;
        }

        var all = true;
        foreach (var k in _keys)
        {
            // The high bit of GetAsyncKeyState is set while the key is down, and the first
            // released key ends the scan.
            if ((GetAsyncKeyState(k) & 0x8000) == 0)
            {
                all = false;
                break;
            }
        }

        // Fires only on the rising edge, when all keys are held now but were not all held on the
        // last poll, and only after the 800 ms gap. For example, holding the chord for two seconds
        // gives one capture, because _wasDown stays true.
        if (all && !_wasDown && (DateTime.Now - _lastShot).TotalMilliseconds > 800)
        {
            // The time is stamped before capturing, so a failed capture still starts the 800 ms
            // gap.
            _lastShot = DateTime.Now;
            var saved = CaptureNow();
            if (saved != null)
            {
                LogService.Info("截图已保存：" + saved);
            }
        }

        _wasDown = all;
    }

    /// <summary>抓取整屏一张 PNG；成功返回文件路径。</summary>
    public static string? CaptureNow()
    {
        const int sm_cxScreen = 0, sm_cyScreen = 1;
        // These metrics give the size of the primary display, so only that monitor is captured.
        var w = GetSystemMetrics(sm_cxScreen);
        var h = GetSystemMetrics(sm_cyScreen);
        if (w <= 0 || h <= 0)
        {
            return null;
        }

        // Device context for the whole screen; the finally block releases it together with the
        // memory DC and the bitmap, including on the early returns below.
        var hdc = GetDC(nint.Zero);
        var memDc = CreateCompatibleDC(hdc);
        var bmp = CreateCompatibleBitmap(hdc, w, h);
        // The previous object is kept so it can be selected back before the bitmap is deleted.
        var prev = SelectObject(memDc, bmp);
        try
        {
            if (!BitBlt(memDc, 0, 0, w, h, hdc, 0, 0, SrcCopy))
            {
                return null;
            }

            // A negative height asks GetDIBits for top-down rows, which matches PNG's
            // top-to-bottom order. 32 bits per pixel with no compression gives 4 bytes per pixel
            // and rows with no padding.
            var info = new BitmapInfoHeader
            {
                biSize = 40, biWidth = w, biHeight = -h,
                biPlanes = 1, biBitCount = 32, biCompression = 0,
            };
            // For example, a 1920×1080 screen needs 8,294,400 bytes.
            var bits = new byte[w * h * 4];
            // A return value of zero from GetDIBits means no lines were copied.
            if (GetDIBits(memDc, bmp, 0, (uint)h, bits, ref info, 0) == 0)
            {
                return null;
            }

            var dir = DirectoryPath;
            Directory.CreateDirectory(dir);
            // The timestamp in the file name has one-second resolution.
            var file = Path.Combine(dir, "Screenshot_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png");
            File.WriteAllBytes(file, EncodePng(bits, w, h));
            AchievementService.Track("screenshot", 1);
            return file;
        }
        catch (Exception ex)
        {
            LogService.Warn("截图失败：" + ex.Message);
            return null;
        }
        finally
        {
            SelectObject(memDc, prev);
            DeleteObject(bmp);
            DeleteDC(memDc);
            ReleaseDC(nint.Zero, hdc);
        }
    }

    // ---------------- 自建 PNG 编码（BGRA → RGBA，32bpp，无依赖）----------------
    internal static byte[] EncodePng(byte[] bgra, int w, int h)
    {
        const int bytesPerPixel = 4;
        var stride = w * bytesPerPixel;
        // Each PNG scanline is one filter byte followed by the pixel bytes; for example, w=2 and
        // h=3 give a stride of 8 and 3×9 = 27 bytes.
        var raw = new byte[h * (stride + 1)];
        for (var y = 0; y < h; y++)
        {
            var srcOff = y * stride;
            var dstOff = (y * (stride + 1)) + 1; // 第一字节为 filter type 0
            for (var x = 0; x < w; x++)
            {
                var si = srcOff + (x * bytesPerPixel);
                var di = dstOff + (x * bytesPerPixel);
                var b = bgra[si];
                var g = bgra[si + 1];
                var r = bgra[si + 2];
                // GDI stores pixels as BGRA, while colour type 6 expects RGBA. GDI leaves the alpha
                // byte 0, so the screen's pixels are written opaque.
                raw[di] = r; raw[di + 1] = g; raw[di + 2] = b; raw[di + 3] = 0xFF;
            }
        }

        byte[] idat;
        using (var ms = new MemoryStream())
        {
            // leaveOpen keeps ms usable after the zlib stream is disposed; disposing flushes the
            // final compressed block, so ToArray must come after the inner using closes.
            using (var z = new System.IO.Compression.ZLibStream(ms, System.IO.Compression.CompressionLevel.Fastest, true))
            {
                z.Write(raw, 0, raw.Length);
            }

            idat = ms.ToArray();
        }

        // Bytes 10 to 12 (compression, filter and interlace) stay zero, which selects PNG's only
        // compression and filter methods and no interlacing.
        var ihdr = new byte[13];
        WriteIntBE(ihdr, 0, w);
        WriteIntBE(ihdr, 4, h);
        ihdr[8] = 8;  // bit depth
        ihdr[9] = 6;  // RGBA

        using (var png = new MemoryStream())
        {
            // Fixed PNG file signature, which must come before the first chunk.
            png.Write([0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A], 0, 8);
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", idat);
            WriteChunk(png, "IEND", []);
            return png.ToArray();
        }
    }

    /// <summary>
    /// Writes one chunk: the big-endian length of the data alone, the 4-byte ASCII type, the data,
    /// then a CRC-32 over the type and data but not the length. The type must be exactly four ASCII
    /// characters, since exactly four bytes are written.
    /// </summary>
    private static void WriteChunk(Stream s, string type, byte[] data)
    {
        var typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
        var len = new byte[4];
        WriteIntBE(len, 0, data.Length);
        s.Write(len, 0, 4);
        s.Write(typeBytes, 0, 4);
        s.Write(data, 0, data.Length);
        var crcSrc = new byte[4 + data.Length];
        Array.Copy(typeBytes, 0, crcSrc, 0, 4);
        Array.Copy(data, 0, crcSrc, 4, data.Length);
        var crc = new byte[4];
        // The cast keeps every bit of the checksum, and WriteIntBE then writes it big-endian.
        WriteIntBE(crc, 0, (int)Crc32(crcSrc));
        s.Write(crc, 0, 4);
    }

    /// <summary>
    /// Writes the most significant byte first, as PNG requires; for example, 1920 becomes 00 00 07
    /// 80.
    /// </summary>
    private static void WriteIntBE(byte[] buf, int offset, int value)
    {
        buf[offset] = (byte)(value >> 24);
        buf[offset + 1] = (byte)(value >> 16);
        buf[offset + 2] = (byte)(value >> 8);
        buf[offset + 3] = (byte)value;
    }

    private static readonly uint[] CrcTable = BuildCrcTable();

    /// <summary>
    /// Precomputes the CRC-32 remainder of every byte value with eight shift-and-xor steps on the
    /// reflected polynomial, so Crc32 needs one table lookup per byte.
    /// </summary>
    private static uint[] BuildCrcTable()
    {
        var table = new uint[256];
        for (uint n = 0; n < 256; n++)
        {
            var c = n;
            const int bitsPerByte = 8;
            const uint crcPolynomial = 0xEDB88320;
            for (var k = 0; k < bitsPerByte; k++)
            {
                c = (c & 1) != 0 ? crcPolynomial ^ (c >> 1) : c >> 1;
            }

            table[n] = c;
        }

        return table;
    }

    private static uint Crc32(byte[] data)
    {
        // Starts with all bits set and inverts the result at the end, the standard CRC-32
        // convention PNG uses; an empty input gives 0.
        var c = 0xFFFFFFFFu;
        foreach (var b in data)
        {
            c = CrcTable[(int)((c ^ b) & 0xFF)] ^ (c >> 8);
        }

        return c ^ 0xFFFFFFFF;
    }

    /// <summary>
    /// Field layout follows the Win32 BITMAPINFOHEADER, which is 40 bytes as biSize states; fields
    /// left at zero are not needed for uncompressed 32-bit output.
    /// </summary>
    private struct BitmapInfoHeader
    {
        public uint biSize;
        public int biWidth;
        public int biHeight;
        public ushort biPlanes;
        public ushort biBitCount;
        public uint biCompression;
        public uint biSizeImage;
        public int biXPelsPerMeter;
        public int biYPelsPerMeter;
        public uint biClrUsed;
        public uint biClrImportant;
    }
}
