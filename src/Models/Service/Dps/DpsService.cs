/*
 * Turns game frames into damage samples and runs the capture loop behind two global hotkeys. Start
 * registers keyboard watchers that fire only while the game is active: one toggles a session, the
 * other only finishes it. While the shared static Session is running, a background loop captures
 * the game window about every 120 ms, and DamageOcrService reads numbers and a character name from
 * each frame and feeds them to Session.AddSample. After each processed frame, and on start and
 * finish, Changed is raised with a snapshot.
 */
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text.RegularExpressions;
using Windows.Foundation;
using Windows.Graphics.Imaging;
using Windows.Media.Ocr;
using Windows.Storage.Streams;

namespace RalmeMex.Models.Service.Dps;

/// <summary>从同一画面识别伤害与角色位置；角色名优先取右上角玩家槽位。</summary>
public sealed class DamageOcrService
{
    /// <summary>
    /// Null when no user profile language is supported by Windows OCR; RecognizeAsync then returns
    /// 0 for every frame.
    /// </summary>
    private readonly OcrEngine? _engine = OcrEngine.TryCreateFromUserProfileLanguages();
    private static readonly Regex Number = new("^[0-9][0-9,\\.]*$", RegexOptions.Compiled);
    private static readonly Regex CharacterName = new("^[\\u4e00-\\u9fff]{2,8}$", RegexOptions.Compiled);

    /// <summary>OCR 原始坐标→提取伤害和角色名→计数。返回新增样本数。</summary>
    public async Task<int> RecognizeAsync(Bitmap bitmap, DpsSession session)
    {
        if (_engine is null) return 0;
        using var stream = new MemoryStream();
        // The bitmap is encoded to PNG and decoded again to get a Bgra8 premultiplied
        // SoftwareBitmap for the OCR engine.
        bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
        using var random = new InMemoryRandomAccessStream();
        await random.WriteAsync(stream.ToArray().AsBuffer());
        // Rewinds after writing so the decoder reads from the first byte.
        random.Seek(0);
        var decoder = await BitmapDecoder.CreateAsync(random);
        using var software = await decoder.GetSoftwareBitmapAsync(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Premultiplied);
        var result = await _engine.RecognizeAsync(software);
        // The name is the topmost OCR word of 2 to 8 CJK ideographs whose box starts right of 65%
        // of the width and above 45% of the height. On a 1920×1080 frame that means X > 1248 and Y
        // < 486.
        var character = result.Lines.SelectMany(x => x.Words).Where(x => CharacterName.IsMatch(x.Text) && x.BoundingRect.X > bitmap.Width * 0.65 && x.BoundingRect.Y < bitmap.Height * 0.45).OrderBy(x => x.BoundingRect.Y).Select(x => x.Text).FirstOrDefault() ?? "未识别角色";
        var accepted = 0;
        foreach (var line in result.Lines)
        {
            foreach (var word in line.Words)
            {
                var text = word.Text.Replace(" ", string.Empty);
                // Both commas and dots are removed before parsing, so "1,234" and "1.234" both
                // become 1234. Zero and values too large for int are skipped.
                if (!Number.IsMatch(text) || !int.TryParse(text.Replace(",", string.Empty).Replace(".", string.Empty), NumberStyles.None, CultureInfo.InvariantCulture, out var damage) || damage <= 0) continue;
                var rect = word.BoundingRect;
                var x = Math.Clamp((int)rect.X, 0, bitmap.Width - 1);
                var y = Math.Clamp((int)rect.Y, 0, bitmap.Height - 1);
                // The colour is taken at the word box's top-left corner, clamped into the bitmap,
                // and passed to the element classifier.
                var color = bitmap.GetPixel(x, y);
                // Position is bucketed into 8-pixel cells, so "1,234" at (805, 97) gives
                // "1,234:100:12". The session accepts each key once, so the same number near the
                // same spot in later frames is not counted again.
                var key = $"{text}:{x / 8}:{y / 8}";
                if (session.AddSample(new DpsSample(damage, DateTimeOffset.UtcNow, character, DamageElementClassifier.Classify(color.R, color.G, color.B), key))) accepted++;
            }
        }
        return accepted;
    }
}

/// <summary>只管理启停。</summary>
public static class DpsHotkeyService
{
    private static readonly DamageFrameCaptureService Capture = new();
    private static readonly DamageOcrService Ocr = new();
    private static GlobalInputWatcher? _toggleWatcher;
    private static GlobalInputWatcher? _finishWatcher;
    private static CancellationTokenSource? _captureCts;
    private static Task? _captureTask;
    public static DpsSession Session { get; } = new();
    public static event Action<DpsSnapshot>? Changed;
    public static void Start()
    {
        // Repeated calls do nothing once the watchers exist.
        if (_toggleWatcher is not null) return;
        _toggleWatcher = new GlobalInputWatcher { OnlyWhenGameActive = true };
        _toggleWatcher.UpdateBinding(new HotkeyBinding { Kind = HotkeyKind.Keyboard, VirtualKey = 0x73 });
        _toggleWatcher.Triggered += Toggle;
        _toggleWatcher.EnsureStarted();
        _finishWatcher = new GlobalInputWatcher { OnlyWhenGameActive = true };
        _finishWatcher.UpdateBinding(new HotkeyBinding { Kind = HotkeyKind.Keyboard, VirtualKey = 0x74 });
        _finishWatcher.Triggered += Finish;
        _finishWatcher.EnsureStarted();
    }
    public static void Toggle()
    {
        Pages.DpsOverlayWindow.ShowOrFocus();
        // A running session is stopped by cancelling the loop. Otherwise a new session and loop
        // are started.
        if (Session.State is DpsSessionState.Running)
        {
            _captureCts?.Cancel();
            Changed?.Invoke(Session.Finish());
            return;
        }
        Session.Start();
        _captureCts = new CancellationTokenSource();
        _captureTask = Task.Run(() => CaptureLoopAsync(_captureCts.Token));
        Changed?.Invoke(Session.Snapshot());
    }
    public static void Finish()
    {
        if (Session.State is DpsSessionState.Running) Changed?.Invoke(Session.Finish());
    }
    private static async Task CaptureLoopAsync(CancellationToken ct)
    {
        // Finish does not cancel the token; the State check ends the loop after that path.
        while (!ct.IsCancellationRequested && Session.State is DpsSessionState.Running)
        {
            try
            {
                using var frame = Capture.CaptureGameWindow();
                if (frame is not null)
                {
                    await Ocr.RecognizeAsync(frame, Session).ConfigureAwait(false);
                    Changed?.Invoke(Session.Snapshot());
                }
            }
            catch (Exception ex)
            {
                // Capture or OCR errors are only logged, and the loop continues with the next
                // frame.
                LogService.Debug("DPS OCR 失败：" + ex.Message);
            }
            // Cancellation during the delay throws outside the try block, which ends the task.
            await Task.Delay(120, ct).ConfigureAwait(false);
        }
    }
}
