/*
 * Static event notifying subscribers, if any, that proxy settings have changed.
 */
using System;

namespace RalmeMex.Models.Event;

public static class ProxySettingChangedMessage
{
    public static event Action? ProxySettingChanged;

    public static void Send()
    {
        ProxySettingChanged?.Invoke();
    }
}
