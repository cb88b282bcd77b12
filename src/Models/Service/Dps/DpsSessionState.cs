namespace RalmeMex.Models.Service.Dps;

/// <summary>
/// DPS 计数会话的状态。
/// </summary>
public enum DpsSessionState
{
    Idle,
    Running,
    Finished
}
