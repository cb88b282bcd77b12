/*
 * Shows a read-only about page with fixed product, developer and license labels, the app version,
 * the executable's build time, runtime details and SHA-256 fingerprints of the executable and the
 * bundled server certificate. The constructor starts LoadAsync without awaiting it, so the fields
 * fill in after the page appears. LoadAsync ends by caching a plain-text summary that Copy_Click
 * puts on the clipboard.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Windows.ApplicationModel.DataTransfer;
using RalmeMex.Models.Config;

namespace RalmeMex.Pages;

public sealed partial class DeveloperLicensePage : Page
{
    /// <summary>
    /// Stays empty until LoadAsync finishes, so copying before then copies an empty string; it
    /// holds the full ungrouped hashes, unlike the on-screen text.
    /// </summary>
    private string _plainSummary = string.Empty;

    public DeveloperLicensePage()
    {
        InitializeComponent();
        _ = LoadAsync();
    }

    private static MainWindow? Host => App.MainWindow as MainWindow;

    private void Back_Click(object sender, RoutedEventArgs e) => Host?.NavigateToExtras();

    private async Task LoadAsync()
    {
        ProductText.Text = "哥伦比娅启动器";
        DeveloperText.Text = "哥伦比娅启动器开发组";
        LicenseText.Text = "社区开发者许可 · 非商业分发";
        VersionText.Text = AppVersion.Current;

        var exe = Models.Service.AppLinks.ExecutablePath;
        BuildTimeText.Text = SafeBuildTime(exe);
        RuntimeText.Text = $"{RuntimeInformation.FrameworkDescription} · {RuntimeInformation.OSArchitecture} · {RuntimeInformation.ProcessArchitecture}";

        // Each hash is computed off the UI thread; an empty result means the file was missing or
        // unreadable and selects the fallback text below.
        var exeHash = await Task.Run(() => HashFile(exe));
        var certPath = Models.Service.AppLinks.ServerCertificatePath;
        var certHash = await Task.Run(() => HashFile(certPath));
        ExeHashText.Text = string.IsNullOrEmpty(exeHash) ? "无法读取可执行文件" : Group(exeHash);
        CertHashText.Text = string.IsNullOrEmpty(certHash) ? "内置证书缺失" : Group(certHash);
        // Presence is checked on its own with File.Exists rather than taken from certHash, so a
        // certificate that exists but cannot be read still counts as present here.
        var certOk = File.Exists(Models.Service.AppLinks.ServerCertificatePath);
        CertStateText.Text = certOk
            ? "内置服务器证书已就位，更新清单与服务器列表都会用它验签。"
            : "内置服务器证书缺失，自动更新会被拒绝 —— 请从发布页重新下载完整包。";

        _plainSummary = BuildSummary(exe, exeHash, certHash, certOk);
    }

    /// <summary>
    /// Holds the same facts as the page, with failure words in place of empty hashes; the last line
    /// uses Append, so the text has no trailing newline.
    /// </summary>
    private static string BuildSummary(string exe, string exeHash, string certHash, bool certOk)
    {
        var sb = new StringBuilder();
        sb.AppendLine("产品：哥伦比娅启动器");
        sb.AppendLine("开发者：哥伦比娅启动器开发组");
        sb.AppendLine("许可：社区开发者许可 · 非商业分发");
        sb.AppendLine($"版本：{AppVersion.Current}");
        sb.AppendLine($"程序：{exe}");
        sb.AppendLine($"构建时间：{SafeBuildTime(exe)}");
        sb.AppendLine($"可执行文件 SHA-256：{(string.IsNullOrEmpty(exeHash) ? "读取失败" : exeHash)}");
        sb.AppendLine($"服务器证书 SHA-256：{(string.IsNullOrEmpty(certHash) ? "缺失" : certHash)}");
        sb.Append($"证书状态：{(certOk ? "已就位" : "缺失")}");
        return sb.ToString();
    }

    private void Copy_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var pkg = new DataPackage();
            pkg.SetText(_plainSummary);
            Clipboard.SetContent(pkg);
        }
        catch (Exception ex)
        {
            Models.Service.LogService.Debug("复制许可信息失败：" + ex.Message);
        }
    }

    /// <summary>
    /// Uses the file's local last-write time as the build time; a blank path, a missing file or any
    /// exception gives the unknown text instead of throwing.
    /// </summary>
    private static string SafeBuildTime(string exe)
    {
        try
        {
            return !string.IsNullOrWhiteSpace(exe) && File.Exists(exe)
                ? File.GetLastWriteTime(exe).ToString("yyyy-MM-dd HH:mm")
                : "未知";
        }
        catch
        {
            return "未知";
        }
    }

    /// <summary>
    /// Returns the lowercase hex SHA-256 of the file, 64 characters long, or an empty string when
    /// the path is blank, the file is missing or reading fails; failures are logged, and callers
    /// treat empty as the failure signal.
    /// </summary>
    private static string HashFile(string path)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path)) return string.Empty;
            using var fs = File.OpenRead(path);
            return Convert.ToHexString(SHA256.HashData(fs)).ToLowerInvariant();
        }
        catch (Exception ex)
        {
            Models.Service.LogService.Debug($"计算文件指纹失败（{path}）：{ex.Message}");
            return string.Empty;
        }
    }

    /// <summary>
    /// Inserts a space before every fourth character after the first, so "abcdef12" becomes "abcd
    /// ef12"; a 64-character hash becomes 16 groups, and the capacity of 64 + 16 = 80 covers the 15
    /// spaces.
    /// </summary>
    private static string Group(string hash)
    {
        if (string.IsNullOrEmpty(hash)) return hash;
        var sb = new StringBuilder(hash.Length + hash.Length / 4);
        for (var i = 0; i < hash.Length; i++)
        {
            if (i > 0 && i % 4 == 0) sb.Append(' ');
            sb.Append(hash[i]);
        }
        return sb.ToString();
    }
}
