/*
 * Counts restored bytes from possibly parallel callers and reports throttled progress snapshots
 * with a smoothed speed. Add bumps the counter atomically and calls Publish at most once per 250
 * ms. Complete forces a final Publish. Publish updates the speed estimate, caps Downloaded at the
 * total, and includes the file set by Attach.
 */
using System.Diagnostics;

namespace RalmeMex.Models.Service;

/// <summary>
/// 云还原传输速度表：累计已传输字节并按节流间隔上报进度与速度，可从已完成的字节数起算。
/// 回调可能来自并行下载线程，内部用一把锁保护状态。
/// </summary>
internal sealed class RestoreTransferMeter
{
    private const int ReportIntervalMs = 250;

    private readonly long _total;
    private readonly IProgress<CloudRestoreProgress>? _progress;
    private readonly Stopwatch _clock = Stopwatch.StartNew();
    private readonly object _gate = new();
    private long _bytes;
    private long _windowBytes;
    private long _windowAt;
    /// <summary>
    /// Starting at -250 lets the very first Add report, because now - (-250) &gt;= 250 even at 0
    /// ms.
    /// </summary>
    private long _lastReportAt = -ReportIntervalMs;
    private double _speed;
    private string? _current;

    public RestoreTransferMeter(long total, IProgress<CloudRestoreProgress>? progress, long startBytes = 0)
    {
        _total = Math.Max(0, total);
        _progress = progress;
        // Example: with total 1000 and startBytes 1500, counting starts at 1000. Seeding
        // _windowBytes with the same value keeps already-finished bytes out of the first speed
        // sample.
        var start = Math.Clamp(startBytes, 0, _total);
        _bytes = start;
        _windowBytes = start;
    }

    /// <summary>当前正在写出或下载的文件，供进度条副标题显示。</summary>
    public void Attach(string? file)
    {
        lock (_gate) _current = file;
    }

    /// <summary>累计字节数并按节流间隔上报一次进度。</summary>
    public void Add(int count)
    {
        if (count <= 0) return;
        // The byte count is updated outside the lock. Interlocked keeps concurrent additions from
        // being lost.
        Interlocked.Add(ref _bytes, count);
        if (_progress is null) return;
        bool report;
        lock (_gate)
        {
            var now = _clock.ElapsedMilliseconds;
            // The check and the timestamp update share one lock, so only one of several concurrent
            // callers reports in each interval.
            report = now - _lastReportAt >= ReportIntervalMs;
            if (report) _lastReportAt = now;
        }
        if (report) Publish();
    }

    public void Complete() => Publish();

    /// <summary>上报当前进度；速度按平滑后的区间速率估算，避免单次抖动把读数顶高。</summary>
    private void Publish()
    {
        if (_progress is null) return;
        CloudRestoreProgress snapshot;
        lock (_gate)
        {
            var now = _clock.ElapsedMilliseconds;
            var bytes = Interlocked.Read(ref _bytes);
            var span = now - _windowAt;
            // Under 200 ms since the last sample, the previous speed is reused unchanged.
            if (span >= 200)
            {
                var rate = (bytes - _windowBytes) * 1000d / span;
                // Example: a previous speed of 1000 B/s and a new rate of 2000 give 1400. A
                // non-positive previous speed takes the raw rate.
                _speed = _speed <= 0 ? rate : _speed * 0.6 + rate * 0.4;
                _windowBytes = bytes;
                _windowAt = now;
            }
            snapshot = new CloudRestoreProgress
            {
                Downloaded = _total > 0 ? Math.Min(bytes, _total) : bytes,
                Total = _total,
                BytesPerSecond = _speed,
                CurrentFile = _current
            };
        }
        // Report runs outside the lock, so a slow handler does not block other threads calling Add
        // or Attach.
        _progress.Report(snapshot);
    }
}
