/*
 * Static event telling subscribers that the display language has changed.
 */
using System;

namespace RalmeMex.Models.Event;

public static class LanguageChangedMessage
{
    public static event Action? LanguageChanged;

    public static void Send()
    {
        LanguageChanged?.Invoke();
    }
}
