/*
 * Stores the home page notice layout as the combo box index from 0 to 2, then calls
 * NoticeViewSettings.Notify after saving so the change takes effect without reopening.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages.SettingPages;

public sealed partial class NoticeSettingPage : Page
{
    public NoticeSettingPage()
    {
        InitializeComponent();
        Loaded += (_, _) =>
        {
            var mode = AppSettings.Load().NoticeViewMode;
            // Stored values outside 0..2 fall back to the first entry; for example, a saved 5
            // selects index 0.
            ModeBox.SelectedIndex = mode is >= 0 and <= 2
                ? mode
                : 0;
        };
    }

    private void Save_Click(object sender, RoutedEventArgs e)
    {
        // With no selection the index is -1, which is saved as 0.
        var mode = ModeBox.SelectedIndex < 0 ? 0 : ModeBox.SelectedIndex;
        AppSettings.Update(s => s.NoticeViewMode = mode);
        NoticeViewSettings.Notify();
        StatusText.Text = mode switch
        {
            1 => "已切到卡片视图，主页公告立即生效。",
            2 => "已切到大图视图，主页公告立即生效。",
            _ => "已切到紧凑列表，主页公告立即生效。",
        };
    }
}
