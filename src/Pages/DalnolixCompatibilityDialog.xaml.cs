/*
 * Fills the title, labels, action text and primary button of a compatibility dialog for one of two
 * issue kinds. It then shows the caller's current and required values beside those labels.
 */
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models;
using RalmeMex.Models.Helper;
namespace RalmeMex.Pages;
public sealed partial class DalnolixCompatibilityDialog : ContentDialog
{
    internal DalnolixCompatibilityDialog(DalnolixCompatibilityIssue issue, string currentValue, string requiredValue)
    {
        // InitializeComponent must run first so that named elements such as SummaryText and
        // ContentViewport exist before they are used.
        InitializeComponent();
        DialogPresentation.Configure(this, ContentViewport, 440, 420);
        // Only ClientVersionMismatch gets the version texts; any other enum value falls into the
        // region branch.
        if (issue == DalnolixCompatibilityIssue.ClientVersionMismatch)
        {
            Title = Lang.HomePage_DalnolixMismatchTitle;
            SummaryText.Text = Lang.HomePage_DalnolixMismatchSummary;
            CurrentLabelText.Text = Lang.HomePage_DalnolixClientVersion;
            RequiredLabelText.Text = Lang.HomePage_DalnolixRequiredVersion;
            ActionText.Text = Lang.HomePage_DalnolixMismatchAction;
            PrimaryButtonText = Lang.HomePage_DalnolixChooseServer;
        }
        else
        {
            Title = Lang.HomePage_DalnolixRegionTitle;
            SummaryText.Text = Lang.HomePage_DalnolixRegionSummary;
            CurrentLabelText.Text = Lang.HomePage_DalnolixCurrentRegion;
            RequiredLabelText.Text = Lang.HomePage_DalnolixRequiredRegion;
            ActionText.Text = Lang.HomePage_DalnolixRegionAction;
            PrimaryButtonText = Lang.HomePage_DalnolixGoToServerSwitch;
        }
        // Both branches write the values as given, with no check that they match the issue kind.
        CurrentValueText.Text = currentValue;
        RequiredValueText.Text = requiredValue;
    }
}
