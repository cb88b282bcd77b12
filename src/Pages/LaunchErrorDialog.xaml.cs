/*
 * Shows a launch error message, and adds a default primary button only when the caller passes
 * non-blank text for it.
 */
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Helper;
namespace RalmeMex.Pages;
public sealed partial class LaunchErrorDialog : ContentDialog
{
    public LaunchErrorDialog(string message, string? primaryButtonText = null)
    {
        InitializeComponent();
        DialogPresentation.Configure(this, ContentViewport, 420, 360);
        MessageText.Text = message;
        // Null, empty or whitespace text leaves PrimaryButtonText and DefaultButton at their prior
        // values.
        if (!string.IsNullOrWhiteSpace(primaryButtonText))
        {
            PrimaryButtonText = primaryButtonText;
            DefaultButton = ContentDialogButton.Primary;
        }
    }
}
