/*
 * Static event telling subscribers that the background has changed.
 */
using System;

namespace RalmeMex.Models.Event;

public static class BackgroundChangedMessage
{
    public static event Action? BackgroundChanged;

    public static void Send()
    {
        BackgroundChanged?.Invoke();
    }
}
