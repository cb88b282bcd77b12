using System;

namespace RalmeMex.Models.Service;

/// <summary>公告显示方式（AppSettings.NoticeViewMode）改了之后通知首页重新排版。</summary>
public static class NoticeViewSettings
{
    public static event Action? Changed;

    public static void Notify()
    {
        // Handlers run synchronously on the sender's thread; no subscribers means no-op.
        Changed?.Invoke();
    }
}
