/*
 * Converts a packed uint to a Windows color by overlaying both in one struct.
 */
using System.Net;
using System.Runtime.InteropServices;
using Windows.UI;

namespace RalmeMex.Models.Helper;

internal static class ColorHelper
{
    public static Windows.UI.Color ToColor(this uint value)
    {
        UInt32ToColor converter;
        converter = default;
        // Big-endian order puts the top byte first, so 0xFF336699 yields A=FF, R=33, G=66, B=99.
        converter.Value = (uint)IPAddress.HostToNetworkOrder((int)value);
        return converter.Color;
    }

    [StructLayout(LayoutKind.Explicit)]
    private struct UInt32ToColor
    {
        [FieldOffset(0)]
        public uint Value;

        [FieldOffset(0)]
        public Windows.UI.Color Color;
    }
}
