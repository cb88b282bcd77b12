/*
 * Edits launch options by copying stored settings into an argument box, three toggles and a sound
 * path box on Loaded. Save writes all five values back in a single AppSettings.Update, then
 * applies auto-start and reports whether it registered. The sound test plays the path currently
 * typed, whether or not it has been saved.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Config;

namespace RalmeMex.Pages.SettingPages;

public sealed partial class LaunchSettingPage : Page
{
    public LaunchSettingPage()
    {
        InitializeComponent();
        Loaded += (_, _) => Load();
    }

    private void Load()
    {
        var settings = AppSettings.Load();
        ArgumentBox.Text = settings.StartGameArgument ?? string.Empty;
        PopupToggle.IsOn = settings.EnablePopupWindow;
        AutoStartToggle.IsOn = settings.AutoStartWithWindows;
        SoundToggle.IsOn = settings.StartupSoundEnabled;
        SoundPathBox.Text = settings.StartupSoundPath ?? string.Empty;
    }

    private void Save_Click(object sender, RoutedEventArgs e)
    {
        // Controls are read into locals before Update, so the callback sets only captured values;
        // trimming means a whitespace-only entry is stored as an empty string.
        var argument = ArgumentBox.Text.Trim();
        var popup = PopupToggle.IsOn;
        var auto = AutoStartToggle.IsOn;
        var sound = SoundToggle.IsOn;
        var path = SoundPathBox.Text.Trim();

        AppSettings.Update(settings =>
        {
            settings.StartGameArgument = argument;
            settings.EnablePopupWindow = popup;
            settings.AutoStartWithWindows = auto;
            settings.StartupSoundEnabled = sound;
            settings.StartupSoundPath = path;
        });

        // Apply auto-start immediately so the toggle doesn't silently do nothing.
        var registered = StartupOptions.ApplyAutoStart(auto);
        StatusText.Text = registered
            ? "已保存；开机自启已写入当前用户启动项。"
            : "已保存；开机自启写入失败（可能被安全软件拦截）。";
    }

    private void TrySound_Click(object sender, RoutedEventArgs e)
    {
        StatusText.Text = StartupSoundService.TryPlay(SoundPathBox.Text.Trim());
    }
}
