/*
 * Developer settings page that fills its controls from local AppSettings when it loads and then
 * asks the server, through ExtrasApi, for the account's developer status. Each button sends the
 * current session token to one endpoint: the developer application, the pending-review count, a
 * credential vault addressed by the key box, the MCP tool list and a fixed tool call, and a
 * signature-check self-test. StatusText is shared by most handlers, so the latest reply overwrites
 * earlier ones. Only Save writes back to local settings.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Models.Config;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

namespace RalmeMex.Pages.SettingPages;

/// <summary>
/// 开发者设置页：本地偏好、开发者认证、插件签名策略。
/// </summary>
public sealed partial class DeveloperSettingPage : Page
{
    public DeveloperSettingPage()
    {
        InitializeComponent();
        // The handler runs on every Loaded event. The controls are set before the network call is
        // awaited, so local preferences appear even if the status request is slow or fails.
        Loaded += async (_, _) =>
        {
            var settings = AppSettings.Load();
            TempAuthToggle.IsOn = settings.DevTemporaryAuthorized;
            // An unknown or missing policy string selects index 1. Save reads the selected item's
            // Tag, so the ComboBox items must stay in this order, with Off at 0 and Enforce at 2.
            SignPolicyBox.SelectedIndex = settings.PluginSignaturePolicy switch
            {
                "Off" => 0,
                "Enforce" => 2,
                _ => 1
            };
            await RefreshStatusAsync();
        };
    }

    /// <summary>
    /// The token is read on every use, so a login after the page opens is picked up. A missing
    /// token is sent as an empty string rather than skipping the request.
    /// </summary>
    private static string Token => Models.Service.AuthSession.Token ?? string.Empty;

    private async Task RefreshStatusAsync()
    {
        // A null document covers both "not logged in" and "network unavailable", and the message
        // does not tell them apart.
        var doc = await ExtrasApi.GetAsync($"dev/status?token={Uri.EscapeDataString(Token)}");
        if (doc is null)
        {
            DevStatusText.Text = "状态：未登录论坛账号或网络不可用。";
            return;
        }

        var root = doc.RootElement;
        // A missing status, or one whose string is null, becomes "none", which falls to the "not
        // applied" branch below.
        var status = root.TryGetProperty("status", out var statusEl) ? statusEl.GetString() ?? "none" : "none";
        var isAdmin = root.TryGetProperty("isAdmin", out var ad) && ad.GetBoolean();
        DevStatusText.Text = status switch
        {
            "approved" => $"状态：已通过开发者认证{(isAdmin ? "（管理员 UID 1）" : "")}",
            "pending" => "状态：申请待管理员审批",
            _ => $"状态：未申请{(isAdmin ? "（管理员 UID 1，可直接审批）" : "")}"
        };
    }

    private async void DevRefresh_Click(object sender, RoutedEventArgs e) => await RefreshStatusAsync();

    private async void DevApply_Click(object sender, RoutedEventArgs e)
    {
        var reason = ApplyReasonBox.Text.Trim();
        // The length is counted after trimming, so a reason of seven characters plus spaces is
        // rejected before any request is sent.
        if (reason.Length < 8)
        {
            StatusText.Text = "申请用途至少 8 个字。";
            return;
        }

        var doc = await ExtrasApi.PostAsync("dev/apply", new { token = Token, reason });
        // The server's "message" is shown when present. Either way, the status line is refreshed
        // afterwards.
        StatusText.Text = doc is null ? "提交失败：请确认已登录论坛账号。" : doc.RootElement.TryGetProperty("message", out var m) ? m.GetString() : "已提交。";
        await RefreshStatusAsync();
    }

    private async void AdminReview_Click(object sender, RoutedEventArgs e)
    {
        var doc = await ExtrasApi.GetAsync($"dev/admin?token={Uri.EscapeDataString(Token)}");
        if (doc is null)
        {
            StatusText.Text = "仅管理员（UID 1）可查看，或未登录。";
            return;
        }

        var root = doc.RootElement;
        // A reply that has no "pending" property is treated as lacking permission.
        if (!root.TryGetProperty("pending", out var pending))
        {
            StatusText.Text = "无权限。";
            return;
        }

        var count = pending.GetArrayLength();
        StatusText.Text = count == 0 ? "当前没有待审申请。" : $"待审 {count} 条（审批请在论坛后台或由管理员调用接口完成）。";
    }

    private async void OpenConsole_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // A failed launch is reported in StatusText instead of escaping the async void
            // handler.
            await Windows.System.Launcher.LaunchUriAsync(new Uri("https://launcher-forum.example/launcher/dev-console.php"));
        }
        catch (Exception ex)
        {
            StatusText.Text = $"打不开浏览器：{ex.Message}";
        }
    }

    private async void VaultSave_Click(object sender, RoutedEventArgs e)
    {
        // The key is trimmed, but the value is sent exactly as typed, so leading and trailing
        // whitespace is kept.
        StatusText.Text = await ExtrasApi.MessageAsync(
            "vault/put",
            new { token = Token, key = VaultKeyBox.Text.Trim(), value = VaultValueBox.Text });
    }

    private async void VaultDelete_Click(object sender, RoutedEventArgs e)
    {
        StatusText.Text = await ExtrasApi.MessageAsync("vault/delete", new { token = Token, key = VaultKeyBox.Text.Trim() });
    }

    private async void VaultLoad_Click(object sender, RoutedEventArgs e)
    {
        // Both the token and the key are escaped because they go into the query string.
        var doc = await ExtrasApi.GetAsync($"vault/get?token={Uri.EscapeDataString(Token)}&key={Uri.EscapeDataString(VaultKeyBox.Text.Trim())}");
        if (doc is null)
        {
            StatusText.Text = "读取失败。";
            return;
        }

        var root = doc.RootElement;
        var found = root.TryGetProperty("found", out var f) && f.GetBoolean();
        // The value is read only when "found" is true. Otherwise the box is cleared, so no earlier
        // value remains on screen.
        VaultValueBox.Text = found && root.TryGetProperty("value", out var v) ? v.GetString() ?? "" : "";
        StatusText.Text = found ? "已读取并解密。" : "没有这条凭证。";
    }

    private async void VaultList_Click(object sender, RoutedEventArgs e)
    {
        var doc = await ExtrasApi.PostAsync("vault/keys", new { token = Token });
        if (doc is null)
        {
            VaultListText.Text = "读取失败。";
            return;
        }

        var root = doc.RootElement;
        // Entries without a "key" property are skipped, and a null key string is listed as empty.
        if (!root.TryGetProperty("keys", out var keysEl))
        {
            VaultListText.Text = "无权限。";
            return;
        }

        var keys = new List<string>();
        foreach (var item in keysEl.EnumerateArray())
        {
            if (item.TryGetProperty("key", out var key))
            {
                keys.Add(key.GetString() ?? "");
            }
        }

        VaultListText.Text = keys.Count == 0 ? "尚未保存任何凭证。" : "已保存：" + string.Join("、", keys);
    }

    private async void McpTools_Click(object sender, RoutedEventArgs e)
    {
        var doc = await ExtrasApi.GetAsync("mcp/tools");
        if (doc is null)
        {
            McpResultText.Text = "接口不可达。";
            return;
        }

        // The list is used only when "tools" exists and is a JSON array.
        if (!doc.RootElement.TryGetProperty("tools", out var tools) || tools.ValueKind != JsonValueKind.Array)
        {
            McpResultText.Text = "接口回复里没有工具列表。";
            return;
        }

        var names = new List<string>();
        foreach (var item in tools.EnumerateArray())
        {
            // An entry without a name is listed as its raw JSON rather than ending the handler.
            names.Add(item.ValueKind == JsonValueKind.Object && item.TryGetProperty("name", out var name) ? name.ToString() : item.GetRawText());
        }

        McpResultText.Text = "可用工具：" + string.Join("、", names);
    }

    private async void McpCall_Click(object sender, RoutedEventArgs e)
    {
        // The tool name is fixed, and an empty anonymous object is sent as its arguments.
        var doc = await ExtrasApi.PostAsync("mcp/call", new { token = Token, tool = "get_launcher_version", arguments = new { } });
        McpResultText.Text = doc is null ? "调用失败。"
            : doc.RootElement.TryGetProperty("result", out var result) ? $"版本工具返回：{result.GetRawText()}"
            : "接口回复里没有 result。";
    }

    private async void SignVerify_Click(object sender, RoutedEventArgs e)
    {
        // 用接口自检：随便一个明显无效的签名，确认服务端验签链路在线。
        var doc = await ExtrasApi.PostAsync("plugin/verify", new { token = Token, hash = new string('0', 64), signature = "AAAA" });
        // Any reply counts as the endpoint being reachable. A missing or false "valid" is reported
        // as the expected invalid result.
        SignResultText.Text = doc is null
            ? "接口不可达。"
            : $"验签接口正常，示例签名结果：{(doc.RootElement.TryGetProperty("valid", out var v) && v.GetBoolean() ? "有效" : "无效（符合预期）")}";
    }

    private void Save_Click(object sender, RoutedEventArgs e)
    {
        // With no selection or no Tag, the policy is saved as "Warn".
        var policy = (SignPolicyBox.SelectedItem as ComboBoxItem)?.Tag?.ToString() ?? "Warn";
        AppSettings.Update(s =>
        {
            s.PluginSignaturePolicy = policy;
            s.DevTemporaryAuthorized = TempAuthToggle.IsOn;
        });
        StatusText.Text = "本地偏好已保存。";
    }
}
