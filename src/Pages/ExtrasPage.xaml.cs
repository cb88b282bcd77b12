/*
 * A secondary page whose buttons only hand off to the main window. Each click handler forwards to
 * a MainWindow navigation or URL-opening method, and does nothing when App.MainWindow is not a
 * MainWindow.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages;

/// <summary>
/// 扩展：二级页，集合体验增强 / 条款 / 其他入口。
/// </summary>
public sealed partial class ExtrasPage : Page
{
    public ExtrasPage() { InitializeComponent(); }

    AppSettings _settings = new();
    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // Keeps the default AppSettings unless navigation passed an AppSettings instance as its
        // parameter.
        if (e.Parameter is AppSettings s) _settings = s;
    }

    /// <summary>
    /// Resolved on every access rather than cached, so handlers always use the current
    /// App.MainWindow.
    /// </summary>
    static MainWindow? Host => App.MainWindow as MainWindow;

    void Cultivation_Click(object sender, RoutedEventArgs e) => Host?.NavigateToCultivation();
    void Addon_Click(object sender, RoutedEventArgs e) => Host?.NavigateToAddon();
    void Forum_Click(object sender, RoutedEventArgs e) => Host?.NavigateToForum();
    void License_Click(object sender, RoutedEventArgs e) => Host?.NavigateToDeveloperLicense();
    void About_Click(object sender, RoutedEventArgs e) => Host?.NavigateToSettings();
    void Download_Click(object sender, RoutedEventArgs e) => Host?.OpenExternalUrl(AppLinks.DownloadPage);
}
