/*
 * Edits appearance settings. Load maps the stored theme and accent onto the combo boxes and fills
 * the acrylic toggle and opacity slider. Save stores the choices through AppSettings.Update and
 * then restyles the running main window.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Config;

namespace RalmeMex.Pages.SettingPages;

public sealed partial class AppearanceSettingPage : Page
{
    public AppearanceSettingPage()
    {
        InitializeComponent();
        Loaded += (_, _) => Load();
    }

    private void Load()
    {
        var s = AppSettings.Load();
        // Any value other than Light or Dark, null included, selects the third item.
        ThemeBox.SelectedIndex = s.ThemeMode switch { "Light" => 0, "Dark" => 1, _ => 2 };
        string accent = s.AccentColor ?? string.Empty;
        // The accent is matched case-insensitively against each item's Tag; with no match, the
        // current selection is left as it is.
        for (int i = 0; i < AccentBox.Items.Count; i++)
        {
            if (AccentBox.Items[i] is ComboBoxItem item &&
                string.Equals(item.Tag?.ToString(), accent, StringComparison.OrdinalIgnoreCase))
            {
                AccentBox.SelectedIndex = i;
                break;
            }
        }
        AcrylicToggle.IsOn = s.UseAcrylicBackdrop;
        OverlaySlider.Value = s.OverlayOpacity;
    }

    private void Save_Click(object sender, RoutedEventArgs e)
    {
        // A missing selection or Tag falls back to System for the theme and to an empty accent.
        string theme = (ThemeBox.SelectedItem as ComboBoxItem)?.Tag?.ToString() ?? "System";
        string accent = (AccentBox.SelectedItem as ComboBoxItem)?.Tag?.ToString() ?? string.Empty;
        bool acrylic = AcrylicToggle.IsOn;
        int opacity = (int)OverlaySlider.Value;
        AppSettings.Update(s =>
        {
            s.ThemeMode = theme;
            s.AccentColor = accent;
            s.UseAcrylicBackdrop = acrylic;
            s.OverlayOpacity = opacity;
        });

        // Settings are reloaded after the update, so the window is styled from the stored values;
        // nothing is applied unless App.MainWindow is a MainWindow.
        if (App.MainWindow is MainWindow main)
            main.ApplyAppearance(AppSettings.Load());

        StatusText.Text = "已保存并应用到当前窗口。";
    }
}
