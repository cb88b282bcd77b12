/*
 * Constructor half of the partial page, which loads its XAML layout.
 */
using Microsoft.UI.Xaml.Controls;

namespace RalmeMex.Pages.SettingPages;

public sealed partial class GameSettingPage : Page
{
    public GameSettingPage()
    {
        InitializeComponent();
    }
}
