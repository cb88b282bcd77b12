/*
 * Accumulates damage samples into per-character and per-element totals and reports them as
 * snapshots. Start clears all state and sets Running. AddSample accepts only positive, in-order,
 * not-yet-seen samples while running. Finish freezes the session, and Snapshot can be read at any
 * time. All state is guarded by one lock, so the capture loop and the hotkey handlers can call in
 * from different threads.
 */
namespace RalmeMex.Models.Service.Dps;

public sealed record DpsSample(long Damage, DateTimeOffset Timestamp, string Character = "未识别角色", DamageElement Element = DamageElement.Unknown, string SourceKey = "");
public sealed record DpsBucket(string Name, long Damage, double Share, DamageElement Element);
public sealed class DpsSnapshot
{
    /// <summary>运行计数器；完成后冻结。</summary>
    public DpsSessionState State { get; init; }
    public TimeSpan Duration { get; init; }
    public long TotalDamage { get; init; }
    public long SampleCount { get; init; }
    public IReadOnlyList<DpsBucket> Characters { get; init; } = [];
    public IReadOnlyList<DpsBucket> Elements { get; init; } = [];
    /// <summary>
    /// Duration is counted as at least one second, so 500 damage over 0.4 s reports 500 DPS rather
    /// than 1250.
    /// </summary>
    public double Dps => TotalDamage / Math.Max(1, Duration.TotalSeconds);
}
public sealed class DpsSession
{
    private readonly object _gate = new();
    /// <summary>
    /// Holds each character's damage together with the element of its most recent sample.
    /// </summary>
    private readonly Dictionary<string, (long Damage, DamageElement Element)> _characters = new(StringComparer.Ordinal);
    private readonly Dictionary<DamageElement, long> _elements = [];
    /// <summary>
    /// Cleared only by Start, so a key is accepted at most once per session.
    /// </summary>
    private readonly HashSet<string> _recentKeys = new(StringComparer.Ordinal);
    private DateTimeOffset _startedAt;
    private DateTimeOffset _lastSampleAt;
    private long _total;
    private long _samples;
    public DpsSessionState State { get; private set; }
    public void Start(DateTimeOffset? now = null)
    {
        lock (_gate)
        {
            _startedAt = now ?? DateTimeOffset.UtcNow;
            _lastSampleAt = _startedAt;
            _total = 0;
            _samples = 0;
            _characters.Clear();
            _elements.Clear();
            _recentKeys.Clear();
            State = DpsSessionState.Running;
        }
    }
    public bool AddSample(DpsSample sample)
    {
        if (sample.Damage <= 0) return false;
        lock (_gate)
        {
            if (State != DpsSessionState.Running) return false;
            // Rejects samples before the start and any sample more than 5 s older than the last
            // accepted one.
            if (sample.Timestamp < _startedAt || _lastSampleAt - sample.Timestamp > TimeSpan.FromSeconds(5)) return false;
            // Samples with a blank key skip duplicate checking.
            if (!string.IsNullOrWhiteSpace(sample.SourceKey) && !_recentKeys.Add(sample.SourceKey)) return false;
            _lastSampleAt = sample.Timestamp;
            _total += sample.Damage;
            _samples++;
            var name = string.IsNullOrWhiteSpace(sample.Character) ? "未识别角色" : sample.Character.Trim();
            _characters.TryGetValue(name, out var c);
            // The stored element is replaced by the latest sample's, not by the character's
            // largest one.
            _characters[name] = (c.Damage + sample.Damage, sample.Element);
            _elements.TryGetValue(sample.Element, out var e);
            _elements[sample.Element] = e + sample.Damage;
            return true;
        }
    }
    /// <summary>
    /// Only a running session becomes Finished. Calling this again returns another snapshot without
    /// changing state.
    /// </summary>
    public DpsSnapshot Finish(DateTimeOffset? now = null)
    {
        lock (_gate)
        {
            if (State == DpsSessionState.Running) State = DpsSessionState.Finished;
            return Snapshot(now ?? DateTimeOffset.UtcNow);
        }
    }
    public DpsSnapshot Snapshot(DateTimeOffset? now = null)
    {
        lock (_gate)
        {
            // A finished session ends at its last accepted sample, not at the time Finish was
            // called.
            var end = State == DpsSessionState.Running ? now ?? DateTimeOffset.UtcNow : _lastSampleAt;
            var duration = State == DpsSessionState.Idle ? TimeSpan.Zero : end - _startedAt;
            // Clamps to zero when the supplied time is earlier than the start.
            if (duration < TimeSpan.Zero) duration = TimeSpan.Zero;
            return new DpsSnapshot
            {
                State = State,
                Duration = duration,
                TotalDamage = _total,
                SampleCount = _samples,
                Characters = _characters.OrderByDescending(x => x.Value.Damage).Select(x => new DpsBucket(x.Key, x.Value.Damage, _total == 0 ? 0 : (double)x.Value.Damage / _total, x.Value.Element)).ToArray(),
                Elements = _elements.OrderByDescending(x => x.Value).Select(x => new DpsBucket(x.Key.ToString(), x.Value, _total == 0 ? 0 : (double)x.Value / _total, x.Key)).ToArray()
            };
        }
    }
}
