/*
 * Static event telling subscribers that the game install path changed.
 */
using System;

namespace RalmeMex.Models.Event;

public static class GameInstallPathChangedMessage
{
    public static event Action? PathChanged;

    public static void Send()
    {
        PathChanged?.Invoke();
    }
}
