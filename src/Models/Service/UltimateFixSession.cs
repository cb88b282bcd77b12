using System.Security.AccessControl;
using System.Text;

namespace RalmeMex.Models.Service;

/// <summary>
/// 一次终极修复的记录：数据目录 ultimate-fix\时间戳\ 下放报告、备份和 journal.tsv。
/// 每个要改的文件、注册表值和目录权限都先记进 journal 再改，Undo 按 journal 倒序还原。
/// 不可还原的动作（DNS 刷新、系统对时、补回的缺失文件、MOD 拍平）只记一条说明。
/// </summary>
public sealed class UltimateFixSession
{
    private const string JournalName = "journal.tsv";
    private const string UndoneName = "undone.txt";
    private readonly object _lock = new();

    private UltimateFixSession(string dir)
    {
        BackupDir = dir;
    }

    public static string RootDir => AppPaths.Local("ultimate-fix");

    /// <summary>本次会话的目录：报告、备份文件和 journal 都在这里。</summary>
    public string BackupDir { get; }

    private string JournalPath => Path.Combine(BackupDir, JournalName);

    public static UltimateFixSession Create()
    {
        var dir = Path.Combine(RootDir, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff"));
        Directory.CreateDirectory(dir);
        return new UltimateFixSession(dir);
    }

    /// <summary>最近一次改动过东西且还没撤销的会话；没有则为 null。</summary>
    public static UltimateFixSession? Latest()
    {
        if (!Directory.Exists(RootDir)) return null;
        var dir = Directory.EnumerateDirectories(RootDir)
            .Where(d => File.Exists(Path.Combine(d, JournalName)) && !File.Exists(Path.Combine(d, UndoneName)))
            .OrderByDescending(Path.GetFileName, StringComparer.Ordinal)
            .FirstOrDefault();
        return dir is null ? null : new UltimateFixSession(dir);
    }

    public void SaveText(string name, string text) =>
        File.WriteAllText(Path.Combine(BackupDir, name), text, new UTF8Encoding(false));

    /// <summary>改文件前调用：把原文件复制进备份目录。</summary>
    public void BackupFile(string path)
    {
        if (!File.Exists(path)) return;
        lock (_lock)
        {
            var name = $"{Journal().Count:D3}-{Path.GetFileName(path)}";
            File.Copy(path, Path.Combine(BackupDir, name), overwrite: true);
            Append("file", path, name);
        }
    }

    /// <summary>改用户环境变量（HKCU\Environment）前调用：记下原值。</summary>
    public void BackupEnvironment(string name, string? value) => Append("env", name, value ?? string.Empty);

    /// <summary>改目录权限前调用：记下原来的访问控制列表。</summary>
    public void BackupAcl(string dir) =>
        Append("acl", dir, new DirectoryInfo(dir).GetAccessControl().GetSecurityDescriptorSddlForm(AccessControlSections.Access));

    /// <summary>记下一个不会被还原的动作，撤销时原样列出。</summary>
    public void Note(string text) => Append("note", text, string.Empty);

    /// <summary>按 journal 倒序还原，每项返回一行结果。</summary>
    public IEnumerable<string> Undo()
    {
        var lines = new List<string>();
        foreach (var (kind, target, value) in Journal().AsEnumerable().Reverse())
        {
            try
            {
                switch (kind)
                {
                    case "file":
                        Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                        File.Copy(Path.Combine(BackupDir, value), target, overwrite: true);
                        lines.Add("已还原文件：" + target);
                        break;
                    case "env":
                        Environment.SetEnvironmentVariable(target, value.Length == 0 ? null : value, EnvironmentVariableTarget.User);
                        lines.Add("已还原注册表 HKCU\\Environment\\" + target);
                        break;
                    case "acl":
                        var info = new DirectoryInfo(target);
                        var security = new DirectorySecurity();
                        security.SetSecurityDescriptorSddlForm(value, AccessControlSections.Access);
                        info.SetAccessControl(security);
                        lines.Add("已还原目录权限：" + target);
                        break;
                    default:
                        lines.Add("未还原：" + target);
                        break;
                }
            }
            catch (Exception ex)
            {
                lines.Add($"还原失败：{target}（{ex.Message}）");
            }
        }

        // 还原的可能是设置文件，证书校验开关要从磁盘重读。
        CertificatePolicy.Reload();
        File.WriteAllText(Path.Combine(BackupDir, UndoneName), DateTime.Now.ToString("O"));
        if (lines.Count == 0) lines.Add("这次修复没有改动任何东西。");
        return lines;
    }

    /// <summary>不会被还原的动作说明。</summary>
    public IEnumerable<string> Notes() => Journal().Where(e => e.Kind == "note").Select(e => e.Target);

    // 路径、SDDL 和代理地址里都不会有制表符或换行，journal 按行、按制表符分列即可。
    private void Append(string kind, string target, string value)
    {
        lock (_lock)
        {
            File.AppendAllText(JournalPath, $"{kind}\t{target}\t{value}\n", new UTF8Encoding(false));
        }
    }

    private List<(string Kind, string Target, string Value)> Journal()
    {
        if (!File.Exists(JournalPath)) return [];
        return File.ReadAllLines(JournalPath)
            .Select(l => l.Split('\t', 3))
            .Where(p => p.Length == 3)
            .Select(p => (p[0], p[1], p[2]))
            .ToList();
    }
}
