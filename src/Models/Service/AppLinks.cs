using System;
using System.IO;

namespace RalmeMex.Models.Service;

/// <summary>启动器自身的路径与对外链接。</summary>
public static class AppLinks
{
    /// <summary>正在运行的启动器可执行文件。</summary>
    public static string ExecutablePath =>
        Environment.ProcessPath ?? Path.Combine(AppContext.BaseDirectory, "RalmeMex.exe");

    /// <summary>随包分发、用于更新清单验签的服务器证书。</summary>
    public static string ServerCertificatePath =>
        Path.Combine(AppContext.BaseDirectory, "Assets", "cert", "kunlun-server.pem");

    /// <summary>启动器下载页。</summary>
    public const string DownloadPage = "https://launcher-site.example/download";
}
