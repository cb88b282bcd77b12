/*
 * Plays a two-track launcher playlist on one shared MediaPlayer, driven by the settings flag,
 * volume and saved track id. EnsureStartedAsync starts playback once; the other calls toggle,
 * switch or stop it. PlayTrackAsync resolves a track to a file, either a file shipped under the
 * app directory or a cached download fetched on first use. The player is created lazily there and
 * disposed by Stop. When a track ends, the next one starts. Changed is raised after playback state
 * changes so views can refresh.
 */
using System.Net.Http;
using RalmeMex.Models.Config;
using Windows.Media.Core;
using Windows.Media.Playback;

namespace RalmeMex.Models.Service;

/// <summary>可选择的启动器 BGM。</summary>
public sealed class MusicTrack
{
    public required string Id { get; init; }
    public required string Title { get; init; }
    public required string Subtitle { get; init; }

    internal string? LocalRelativePath { get; init; }
    internal string? RemoteUrl { get; init; }
    internal string? CacheName { get; init; }

    public bool IsBuiltin => LocalRelativePath is not null;
}

public static class BackgroundMusic
{
    /// <summary>歌单第二首（在线）；第一首为内置《苍白的骑行 O Mors》。</summary>
    public const string RemoteUrl = "https://music-cdn.example/launcher/media/bgm.mp3";

    /// <summary>
    /// 256 × 1024 = 262,144 bytes; a cached or downloaded file of this size or smaller is treated
    /// as incomplete and not played.
    /// </summary>
    private const long MinValidBytes = 256 * 1024;

    /// <summary>
    /// One client is held for the whole process and reused by every download.
    /// </summary>
    private static readonly HttpClient Http = CertificatePolicy.CreateClient(
        TimeSpan.FromMinutes(10),
        "ColumbiaLauncher/" + AppVersion.Current + " (Windows; SeltenorMusic)",
        "application/json",
        true);

    /// <summary>
    /// Array order fixes the indices used by CurrentIndex, NextAsync, PreviousAsync and
    /// SelectAsync, and IndexOf falls back to entry 0, the shipped file.
    /// </summary>
    private static readonly MusicTrack[] Tracks =
    [
        new()
        {
            Id = "o-mors",
            Title = "苍白的骑行 O Mors",
            Subtitle = "HOYO-MiX · 内置",
            LocalRelativePath = Path.Combine("Assets", "Music", "O-Mors.mp3"),
        },
        new()
        {
            Id = "seltenor",
            Title = "昆仑 · 启动器原声",
            Subtitle = "在线 · 首次播放后缓存",
            RemoteUrl = "https://music-cdn.example/launcher/media/bgm.mp3",
            CacheName = "bgm.mp3",
        },
    ];

    /// <summary>
    /// Null until a track first resolves to a source, and set back to null by Stop.
    /// </summary>
    private static MediaPlayer? _player;
    /// <summary>
    /// Changes only after a track's source resolves, so a failed switch keeps the previous index.
    /// </summary>
    private static int _index;
    /// <summary>
    /// Percent in 0–100, turned into the player's 0–1 range by Normalize.
    /// </summary>
    private static int _volume = 40;
    /// <summary>
    /// Stop leaves this flag set, so SetEnabledAsync clears it before restarting.
    /// </summary>
    private static bool _started;

    public static event Action? Changed;

    public static IReadOnlyList<MusicTrack> Playlist => Tracks;
    public static int CurrentIndex => _index;
    /// <summary>
    /// The clamp keeps the lookup inside the array even if the index were out of range.
    /// </summary>
    public static MusicTrack Current => Tracks[Math.Clamp(_index, 0, Tracks.Length - 1)];
    public static bool IsPlaying { get; private set; }
    /// <summary>
    /// Reads the settings again on every access.
    /// </summary>
    public static bool IsEnabled => AppSettings.Load().EnableBackgroundMusic;

    /// <summary>本地缓存路径（歌单第二首在线曲目）。</summary>
    public static string CacheDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ColumbiaLauncher", "music");
    /// <summary>
    /// This is the same file the second track's CacheName resolves to.
    /// </summary>
    public static string CachePath => Path.Combine(CacheDirectory, "bgm.mp3");

    /// <summary>
    /// Uses the same size check as IsUsable, so it agrees with whether the cached track would be
    /// played or downloaded again.
    /// </summary>
    public static bool HasLocalFile
    {
        get
        {
            try { return File.Exists(CachePath) && new FileInfo(CachePath).Length > MinValidBytes; }
            catch { return false; }
        }
    }

    /// <summary>
    /// If the setting is off, this returns without setting _started, so a later call can still
    /// start playback. When the setting is on, the flag is set before playing, so a failed start is
    /// not retried here.
    /// </summary>
    public static async Task EnsureStartedAsync(CancellationToken ct = default)
    {
        if (_started)
            return;
        var settings = AppSettings.Load();
        if (!settings.EnableBackgroundMusic)
            return;
        _started = true;
        _volume = settings.BackgroundMusicVolume;
        // An empty or unknown saved id falls back to index 0.
        _index = IndexOf(settings.MusicTrackId);
        await PlayTrackAsync(_index, ct).ConfigureAwait(false);
    }

    public static async Task SetEnabledAsync(bool enabled, CancellationToken ct = default)
    {
        if (!enabled)
        {
            Stop();
            return;
        }

        // A live player means playback was only paused; it resumes with the current volume instead
        // of resolving the track again.
        if (_player is not null)
        {
            _player.Volume = Normalize(_volume);
            _player.Play();
            IsPlaying = true;
            Changed?.Invoke();
            return;
        }

        _started = false;
        await EnsureStartedAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// The value is kept even without a player, because the next player created picks up _volume.
    /// </summary>
    public static void SetVolume(int volume)
    {
        _volume = Math.Clamp(volume, 0, 100);
        if (_player is null)
            return;
        try { _player.Volume = Normalize(_volume); }
        catch (Exception ex) { LogService.Debug("调整背景音乐音量失败：" + ex.Message); }
    }

    /// <summary>
    /// IsPlaying is cleared and Changed is raised even when no player exists.
    /// </summary>
    public static void Pause()
    {
        try
        {
            _player?.Pause();
            IsPlaying = false;
            Changed?.Invoke();
        }
        catch (Exception ex) { LogService.Debug("暂停背景音乐失败：" + ex.Message); }
    }

    public static void Resume()
    {
        // Playback is not resumed while the setting is off, even if a player still exists.
        if (_player is null || !AppSettings.Load().EnableBackgroundMusic)
            return;
        try
        {
            _player.Play();
            IsPlaying = true;
            Changed?.Invoke();
        }
        catch (Exception ex) { LogService.Debug("恢复背景音乐失败：" + ex.Message); }
    }

    public static void Toggle()
    {
        if (IsPlaying) Pause(); else Resume();
    }

    /// <summary>切换播放曲目。</summary>
    public static Task NextAsync(CancellationToken ct = default) => PlayTrackAsync((_index + 1) % Tracks.Length, ct, remember: true);
    public static Task PreviousAsync(CancellationToken ct = default) => PlayTrackAsync((_index - 1 + Tracks.Length) % Tracks.Length, ct, remember: true);

    /// <summary>
    /// An out-of-range index is clamped in PlayTrackAsync, for example 5 becomes 1.
    /// </summary>
    public static Task SelectAsync(int index, CancellationToken ct = default) => PlayTrackAsync(index, ct, remember: true);

    public static void Stop()
    {
        IsPlaying = false;
        if (_player is null)
        {
            Changed?.Invoke();
            return;
        }
        try
        {
            // Pause and clearing the source come before Dispose. The finally block drops the
            // reference even if one of these throws, so the next play builds a new player.
            _player.Pause();
            _player.Source = null;
            _player.Dispose();
        }
        catch (Exception ex) { LogService.Debug("停止背景音乐失败：" + ex.Message); }
        finally
        {
            _player = null;
            Changed?.Invoke();
        }
    }

    /// <summary>
    /// Only EnsureStartedAsync calls this with remember false. Next, previous, select and
    /// auto-advance all save the track id to settings.
    /// </summary>
    private static async Task PlayTrackAsync(int index, CancellationToken ct = default, bool remember = false)
    {
        index = Math.Clamp(index, 0, Tracks.Length - 1);
        var track = Tracks[index];

        var source = await ResolveSourceAsync(track, ct).ConfigureAwait(false);
        // When no source resolves, the player and _index are left as they were.
        if (source is null)
        {
            LogService.Warn($"歌单第 {index + 1} 首（{track.Title}）没有可用的播放源");
            return;
        }

        _index = index;
        try
        {
            if (_player is null)
            {
                // Looping is off, so the end of a track raises MediaEnded, which advances the
                // playlist. The system media controls are turned off below.
                _player = new MediaPlayer
                {
                    IsLoopingEnabled = false,
                    Volume = Normalize(_volume),
                    IsMuted = false,
                    AudioCategory = MediaPlayerAudioCategory.Media,
                };
                _player.CommandManager.IsEnabled = false;
                _player.SystemMediaTransportControls.IsEnabled = false;
                _player.MediaEnded += OnMediaEnded;
                _player.MediaFailed += OnMediaFailed;
            }

            // The resolved source is always a full file path, which the Uri constructor turns into
            // a file URI.
            _player.Source = MediaSource.CreateFromUri(new Uri(source));
            _player.Volume = Normalize(_volume);
            _player.Play();
            IsPlaying = true;
            Changed?.Invoke();

            if (remember)
                AppSettings.Update(settings => settings.MusicTrackId = track.Id);

            LogService.Info($"背景音乐：正在播放 {track.Title}");
        }
        catch (Exception ex)
        {
            IsPlaying = false;
            Changed?.Invoke();
            LogService.Warn("背景音乐播放失败：" + ex.Message);
        }
    }

    private static void OnMediaEnded(MediaPlayer sender, object args)
    {
        if (!AppSettings.Load().EnableBackgroundMusic)
            return;
        // The next track is resolved and may download on a worker task, so the player's event
        // handler returns at once. Failures are only logged.
        _ = Task.Run(async () =>
        {
            try { await NextAsync().ConfigureAwait(false); }
            catch (Exception ex) { LogService.Debug("自动切下一首失败：" + ex.Message); }
        });
    }

    /// <summary>
    /// Failure only updates state and logs; it neither skips ahead nor retries.
    /// </summary>
    private static void OnMediaFailed(MediaPlayer sender, MediaPlayerFailedEventArgs args)
    {
        IsPlaying = false;
        Changed?.Invoke();
        LogService.Warn($"背景音乐播放出错：{args.Error} {args.ErrorMessage}");
    }

    /// <summary>
    /// A shipped track resolves only if its file exists and never downloads. A remote track uses
    /// its cache when it passes IsUsable, and otherwise downloads. A track with neither path yields
    /// null.
    /// </summary>
    internal static async Task<string?> ResolveSourceAsync(MusicTrack track, CancellationToken ct)
    {
        if (track.LocalRelativePath is { } relative)
        {
            var path = Path.Combine(AppContext.BaseDirectory, relative);
            return File.Exists(path) ? path : null;
        }

        if (track.CacheName is { } cacheName)
        {
            var path = Path.Combine(CacheDirectory, cacheName);
            return IsUsable(path) ? path : await DownloadAsync(track.RemoteUrl!, path, ct).ConfigureAwait(false);
        }

        return null;
    }

    private static bool IsUsable(string path)
    {
        try { return File.Exists(path) && new FileInfo(path).Length > MinValidBytes; }
        catch { return false; }
    }

    /// <summary>
    /// Returns null on an empty URL, a non-success status, cancellation or any other exception, so
    /// the caller just skips playback.
    /// </summary>
    private static async Task<string?> DownloadAsync(string url, string target, CancellationToken ct)
    {
        if (string.IsNullOrWhiteSpace(url))
            return null;
        try
        {
            var directory = Path.GetDirectoryName(target);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            // Writing to a .part file first means the target path never holds a half-written file
            // that IsUsable could accept.
            var temp = target + ".part";
            using var response = await Http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                LogService.Debug($"下载背景音乐失败：HTTP {(int)response.StatusCode}");
                return null;
            }
            await using (var input = await response.Content.ReadAsStreamAsync(ct).ConfigureAwait(false))
            await using (var output = new FileStream(temp, FileMode.Create, FileAccess.Write, FileShare.None, 81920, useAsync: true))
            {
                await input.CopyToAsync(output, ct).ConfigureAwait(false);
            }
            // A body of 100 KB fails this check, and the part file is deleted instead of moved.
            if (IsUsable(temp))
            {
                File.Move(temp, target, overwrite: true);
                LogService.Info("背景音乐已缓存");
                return target;
            }
            File.Delete(temp);
            return null;
        }
        catch (OperationCanceledException) { return null; }
        catch (Exception ex) { LogService.Debug("下载背景音乐失败：" + ex.Message); return null; }
    }

    private static int IndexOf(string? id)
    {
        // Matching is case-insensitive, so "O-MORS" finds the first track.
        if (string.IsNullOrWhiteSpace(id))
            return 0;
        for (var i = 0; i < Tracks.Length; i++)
            if (string.Equals(Tracks[i].Id, id, StringComparison.OrdinalIgnoreCase))
                return i;
        return 0;
    }

    /// <summary>
    /// For example, 40 becomes 0.4, and 150 is clamped to 100 and becomes 1.0.
    /// </summary>
    private static double Normalize(int volume) => Math.Clamp(volume, 0, 100) / 100.0;
}
