using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Config;
using RalmeMex.Models.Enum;
using RalmeMex.Models.Event;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages;

/// <summary>
/// 服务器切换：Dalnolix 模式、所选服务器与类型、代理开关与地址。
/// </summary>
public sealed partial class ServerSwitchPage : Page
{
    private IReadOnlyList<DalnolixServerEntry> _servers = [];

    public ServerSwitchPage()
    {
        InitializeComponent();
        // Like the setting pages, each visit shows the saved settings.
        Loaded += async (_, _) => await LoadAsync();
    }

    private async Task LoadAsync()
    {
        var settings = AppSettings.Load();
        DalnolixToggle.IsOn = settings.EnableDalnolix;
        ServerTypeBox.SelectedIndex = settings.DalnolixServer == DalnolixServerType.Command ? 1 : 0;
        ProxyToggle.IsOn = settings.EnableProxy;
        ProxyAddressBox.Text = settings.ProxyAddress;

        _servers = await DalnolixServerCatalog.LoadAsync();
        ServerBox.Items.Clear();
        foreach (var server in _servers) ServerBox.Items.Add(server.Name);
        var selected = DalnolixServerConfig.Resolve(settings);
        ServerBox.SelectedIndex = _servers.ToList().FindIndex(s => s.Id == selected.Id);
    }

    private void Save_Click(object sender, RoutedEventArgs e)
    {
        var enable = DalnolixToggle.IsOn;
        // Saved before the list has loaded, the chosen server stays as it was.
        var id = ServerBox.SelectedIndex >= 0 ? _servers[ServerBox.SelectedIndex].Id : AppSettings.Load().DalnolixServerId;
        var type = ServerTypeBox.SelectedIndex == 1 ? DalnolixServerType.Command : DalnolixServerType.Story;
        var proxy = ProxyToggle.IsOn;
        var address = ProxyAddressBox.Text.Trim();

        AppSettings.Update(settings =>
        {
            settings.EnableDalnolix = enable;
            settings.DalnolixServerId = id;
            settings.DalnolixServer = type;
            settings.EnableProxy = proxy;
            settings.ProxyAddress = address;
        });
        ProxySettingChangedMessage.Send();
        StatusText.Text = "已保存。";
    }
}
