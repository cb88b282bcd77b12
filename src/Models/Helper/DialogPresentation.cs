using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace RalmeMex.Models.Helper;

/// <summary>
/// Sizes a ContentDialog's content to fit the window: the preferred size where the window has
/// room, smaller where it has not, refitted when the window changes size.
/// </summary>
internal static class DialogPresentation
{
    public static void Configure(ContentDialog dialog, FrameworkElement viewport,
        double preferredWidth = double.NaN, double preferredHeight = double.NaN,
        double dialogWidth = double.NaN, double dialogHeight = double.NaN,
        double preferredMinWidth = double.NaN, double maxWidth = double.NaN)
    {
        double width = double.IsNaN(preferredWidth) ? dialogWidth : preferredWidth;
        double height = double.IsNaN(preferredHeight) ? dialogHeight : preferredHeight;
        // Lift the control's own 548 px cap so the content decides the width.
        dialog.Resources["ContentDialogMaxWidth"] = 4096d;
        dialog.Resources["ContentDialogMaxHeight"] = 4096d;

        void Fit()
        {
            if (dialog.XamlRoot is not { } root) return;
            double roomWidth = Math.Max(240, root.Size.Width - 96);
            double roomHeight = Math.Max(160, root.Size.Height - 220);
            if (!double.IsNaN(width)) viewport.Width = Math.Min(width, roomWidth);
            if (!double.IsNaN(preferredMinWidth)) viewport.MinWidth = Math.Min(preferredMinWidth, roomWidth);
            viewport.MaxWidth = Math.Min(double.IsNaN(maxWidth) ? double.PositiveInfinity : maxWidth, roomWidth);
            viewport.MaxHeight = Math.Min(double.IsNaN(height) ? double.PositiveInfinity : height, roomHeight);
        }

        void OnRootChanged(XamlRoot sender, XamlRootChangedEventArgs args) => Fit();
        dialog.Opened += (_, _) =>
        {
            Fit();
            if (dialog.XamlRoot is { } root) root.Changed += OnRootChanged;
        };
        dialog.Closed += (_, _) =>
        {
            if (dialog.XamlRoot is { } root) root.Changed -= OnRootChanged;
        };
    }
}
