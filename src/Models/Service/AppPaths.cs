using System;
using System.IO;

namespace RalmeMex.Models.Service;

/// <summary>本机数据目录：%LocalAppData%\ColumbiaLauncher，各服务的文件都放在这里。</summary>
public static class AppPaths
{
    public static string LocalAppDataRoot => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ColumbiaLauncher");

    /// <summary>数据目录下的一个路径（文件或子目录）。</summary>
    public static string Local(string name) => Path.Combine(LocalAppDataRoot, name);
}
