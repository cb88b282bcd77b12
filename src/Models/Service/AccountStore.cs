/*
 * Persists up to three recently signed-in accounts for quick login, newest first. SavedAccount is
 * one record plus display helpers. AccountStore keeps a lazily loaded in-memory list under a
 * single lock. The first Load reads the encrypted accounts file, falls back to migrating the older
 * single-account file, and otherwise starts empty. Upsert, ForgetToken and Remove each copy the
 * list, change it and hand it to WriteFile, which replaces the cache and then tries to encrypt and
 * save it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace RalmeMex.Models.Service;

/// <summary>
/// 已登录账号的持久化结果。
/// </summary>
public sealed class SavedAccount
{
    public string Login { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Zero means no id. Find and Upsert only compare user ids greater than zero.
    /// </summary>
    public int UserId { get; set; }

    /// <summary>
    /// 登录凭据，为空表示没有保存。
    /// </summary>
    public string Token { get; set; } = string.Empty;

    public string SavedAt { get; set; } = string.Empty;

    /// <summary>
    /// 首页与启动页展示用的名称。
    /// </summary>
    public string DisplayName => string.IsNullOrWhiteSpace(Name) ? Login : Name;

    /// <summary>
    /// 头像占位，取账号首字母。
    /// </summary>
    public string Initial
    {
        get
        {
            // Uses Name unless it is blank, otherwise Login. A Name of " alice" gives "A", and a
            // blank Name with an empty Login gives "?".
            var value = DisplayName.Trim();
            return value.Length > 0 ? value[..1].ToUpperInvariant() : "?";
        }
    }

    public bool HasToken => !string.IsNullOrEmpty(Token);
}

/// <summary>
/// 最近登录账号的存储，保存在单个加密文件里，最多保留 <see cref="MaxAccounts"/> 个账号。
/// </summary>
public static class AccountStore
{
    public const int MaxAccounts = 3;

    /// <summary>
    /// Guards _cache and both files. Monitor locks are re-entrant, so Upsert and the others can
    /// call Load while already holding it.
    /// </summary>
    private static readonly object Gate = new();
    /// <summary>
    /// Null until the first Load or Clear. Once set, the files are not read again for the life of
    /// the process.
    /// </summary>
    private static List<SavedAccount>? _cache;

    private static string Dir => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ColumbiaLauncher");

    private static string FilePath => Path.Combine(Dir, "accounts.dat");

    private static string LegacyTokenFile => Path.Combine(Dir, "auth.dat");

    /// <summary>
    /// 所有已保存的账号，最近登录的在前。
    /// </summary>
    public static IReadOnlyList<SavedAccount> Load()
    {
        lock (Gate)
        {
            _cache ??= ReadFile() ?? MigrateLegacy() ?? [];
            // Returns a new list so callers cannot reorder or shrink the cache. The SavedAccount
            // objects inside are the same instances the cache holds.
            return _cache.ToList();
        }
    }

    /// <summary>
    /// 上一次登录的账号，优先取保存了凭据的。
    /// </summary>
    public static SavedAccount? Last
    {
        get
        {
            var all = Load();
            // Scans in recency order, so the newest account with a saved token wins. If no account
            // has a token, the newest account is returned, or null when the store is empty.
            return all.FirstOrDefault(account => account.HasToken) ?? all.FirstOrDefault();
        }
    }

    /// <summary>
    /// 按账号或用户 ID 查找。
    /// </summary>
    public static SavedAccount? Find(string? login, int userId = 0)
    {
        // A blank login combined with a userId of zero matches nothing, so the call returns null.
        var key = (login ?? string.Empty).Trim();
        return Load().FirstOrDefault(account =>
            (!string.IsNullOrEmpty(key) && string.Equals(account.Login, key, StringComparison.OrdinalIgnoreCase))
            || (userId > 0 && account.UserId == userId));
    }

    /// <summary>
    /// 记录一次成功登录；token 为空表示只记录身份、不保存凭据。超出上限时淘汰最早的账号。
    /// </summary>
    public static IReadOnlyList<SavedAccount> Upsert(string? token, AuthUser user)
    {
        lock (Gate)
        {
            var list = Load().ToList();
            // Falls back to the user name when the login is blank, so that name becomes the key
            // for later lookups.
            var login = string.IsNullOrWhiteSpace(user.Login) ? user.Name : user.Login;
            // Drops any earlier record with the same login or the same positive user id, so one
            // person never takes two slots.
            list.RemoveAll(account =>
                string.Equals(account.Login, login, StringComparison.OrdinalIgnoreCase)
                || (user.Id > 0 && account.UserId == user.Id));

            list.Insert(0, new SavedAccount
            {
                Login = login,
                Name = user.Name,
                UserId = user.Id,
                Token = token ?? string.Empty,
                SavedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            });

            // Trims from the tail, where the oldest entry sits. With [A, B, C] saved, signing in
            // as D gives [D, A, B, C] and then [D, A, B]. Signing in again as B gives [B, A, C],
            // with nothing trimmed.
            while (list.Count > MaxAccounts)
            {
                list.RemoveAt(list.Count - 1);
            }

            WriteFile(list);
            return list.ToList();
        }
    }

    /// <summary>
    /// 账号失效时只清凭据、保留身份，方便下一次直接识别。
    /// </summary>
    public static void ForgetToken(string login)
    {
        lock (Gate)
        {
            var list = Load().ToList();
            // Only the first record with that login is cleared. The entry is shared with the
            // cache, so changing it here also changes the cached record.
            var entry = list.FirstOrDefault(account => string.Equals(account.Login, login, StringComparison.OrdinalIgnoreCase));
            if (entry is null)
            {
                return;
            }

            entry.Token = string.Empty;
            WriteFile(list);
        }
    }

    /// <summary>
    /// 从「最近登录」里彻底移除一个账号。
    /// </summary>
    public static void Remove(string login)
    {
        lock (Gate)
        {
            var list = Load().ToList();
            if (list.RemoveAll(account => string.Equals(account.Login, login, StringComparison.OrdinalIgnoreCase)) == 0)
            {
                return;
            }

            WriteFile(list);
            LogService.Info($"已移除快捷登录账号：{login}");
        }
    }

    /// <summary>
    /// 清空所有记录，同时清理旧版遗留的单账号文件。
    /// </summary>
    public static void Clear()
    {
        lock (Gate)
        {
            // Setting an empty list rather than null stops the next Load from reading or migrating
            // any file.
            _cache = [];
            TryDelete(FilePath);
            TryDelete(LegacyTokenFile);
        }
    }

    /// <summary>
    /// Returns null when the file is missing, decrypts to nothing, or cannot be read or parsed.
    /// Load then tries the legacy migration.
    /// </summary>
    private static List<SavedAccount>? ReadFile()
    {
        try
        {
            if (!File.Exists(FilePath))
            {
                return null;
            }

            var bytes = AuthSession.Unprotect(File.ReadAllBytes(FilePath));
            if (bytes.Length == 0)
            {
                return null;
            }

            return JsonSerializer.Deserialize<List<SavedAccount>>(Encoding.UTF8.GetString(bytes));
        }
        catch (Exception ex)
        {
            LogService.Warn($"读取快捷登录账号失败：{ex.Message}");
            return null;
        }
    }

    private static void WriteFile(List<SavedAccount> list)
    {
        // The cache is replaced first, so the in-memory list reflects the change even when
        // encryption yields nothing or the write throws. Those failures are only logged.
        _cache = list;
        try
        {
            if (!Directory.Exists(Dir))
            {
                Directory.CreateDirectory(Dir);
            }

            var json = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(list));
            var cipher = AuthSession.Protect(json);
            if (cipher.Length == 0)
            {
                return;
            }

            File.WriteAllBytes(FilePath, cipher);
            // The legacy file is removed only after a successful write, so the migration does not
            // run again on the next start.
            TryDelete(LegacyTokenFile);
        }
        catch (Exception ex)
        {
            LogService.Warn($"保存快捷登录账号失败：{ex.Message}");
        }
    }

    /// <summary>
    /// 把旧版记住的账号升级到新格式。
    /// </summary>
    private static List<SavedAccount>? MigrateLegacy()
    {
        try
        {
            if (!File.Exists(LegacyTokenFile))
            {
                return null;
            }

            var login = AuthSession.ReadLegacyLogin();
            var bytes = AuthSession.Unprotect(File.ReadAllBytes(LegacyTokenFile));
            if (bytes.Length == 0)
            {
                return null;
            }

            using var document = JsonDocument.Parse(Encoding.UTF8.GetString(bytes));
            var root = document.RootElement;
            // The old file held one account as JSON. Absent properties become empty strings or
            // zero, and a record is produced only when both a token and a login are present.
            var token = root.TryGetProperty("Token", out var tokenElement) ? tokenElement.GetString() ?? "" : "";
            var name = root.TryGetProperty("Name", out var nameElement) ? nameElement.GetString() ?? "" : "";
            var userId = root.TryGetProperty("UserId", out var idElement) && idElement.TryGetInt32(out var id) ? id : 0;
            var savedAt = root.TryGetProperty("SavedAt", out var savedElement) ? savedElement.GetString() ?? "" : "";
            if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(login))
            {
                return null;
            }

            var list = new List<SavedAccount>
            {
                new() { Login = login, Name = name, UserId = userId, Token = token, SavedAt = savedAt }
            };
            LogService.Info($"已迁移旧版记住登录账号：{login}");
            WriteFile(list);
            return list;
        }
        catch (Exception ex)
        {
            LogService.Debug($"迁移旧版登录信息失败：{ex.Message}");
            return null;
        }
    }

    /// <summary>
    /// Failures are logged at debug level and never thrown, so Clear and WriteFile carry on.
    /// </summary>
    private static void TryDelete(string path)
    {
        try
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch (Exception ex)
        {
            LogService.Debug($"删除 {Path.GetFileName(path)} 失败：{ex.Message}");
        }
    }
}
