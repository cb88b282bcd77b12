using System.Reflection;

namespace RalmeMex.Models.Config;

/// <summary>
/// 应用版本常量.
/// </summary>
public static class AppVersion
{
    /// <summary>
    /// 获取当前应用程序版本号.
    /// 从程序集信息版本属性中读取.
    /// </summary>
    /// <returns>版本号字符串，例如 "1.0.0".</returns>
    public static string Current =>
        Assembly.GetEntryAssembly()
            ?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()
            ?.InformationalVersion?.Split('+')[0] ?? "0.0.0";
}
