/*
 * Static event that broadcasts a new accent color to any subscribed handlers.
 */
using System;
using Windows.UI;

namespace RalmeMex.Models.Event;

public static class AccentColorChangedMessage
{
    public static event Action<Windows.UI.Color>? AccentColorChanged;

    public static void Send(Windows.UI.Color color)
    {
        AccentColorChanged?.Invoke(color);
    }
}
