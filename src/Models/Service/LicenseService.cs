/*
 * Handles a license bound to one device. Pasted license text is first checked offline against the
 * RSA public key of a bundled certificate. It is then posted with a device identifier to a remote
 * endpoint, which answers with a token. The token and its metadata are serialized to JSON, passed
 * through AuthSession.Protect and written under the local application data folder; LoadSaved
 * reverses that path and fills the shared static _current that IsActivated and BindToAccountAsync
 * read. ActivateAsync needs ParseFile to succeed and a server trust check to pass before it posts,
 * and VerifySavedAsync rechecks the saved token while keeping it when only the network fails.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;

namespace RalmeMex.Models.Service;

/// <summary>
/// 论坛的「启动器授权」客户端。
///
/// 授权文件带 RSA 签名，本地用内置证书验签；已激活的授权在联网失败时沿用本地记录。
/// </summary>
public static class LicenseService
{
    public const string PageUrl = "https://forum.example/launcher-auth";

    /// <summary>
    /// Recomputed on each access and not created here; ResolveDeviceId and Save create the folder
    /// before they write into it.
    /// </summary>
    private static string StorageDir => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ColumbiaLauncher");
    private static string LicenseFile => Path.Combine(StorageDir, "license.dat");
    private static string DeviceIdFile => Path.Combine(StorageDir, "device.id");
    /// <summary>
    /// The file's bytes are passed as they are to the certificate loader, and their SHA-256 hash is
    /// the fingerprint that ParseFile compares.
    /// </summary>
    private static string CertPath => Path.Combine(AppContext.BaseDirectory, "Assets", "cert", "seltenor-server.pem");

    /// <summary>
    /// Filled on the first DeviceId access and then reused for the rest of the process.
    /// </summary>
    private static string? _deviceId;
    /// <summary>
    /// Shared state: set by LoadSaved and Save, and set to null by Clear.
    /// </summary>
    private static LicenseInfo? _current;

    public static LicenseInfo? Current => _current;
    /// <summary>
    /// Reads only the in-memory record, so it stays false until LoadSaved, VerifySavedAsync or a
    /// successful activation has set _current.
    /// </summary>
    public static bool IsActivated => _current is not null && !string.IsNullOrEmpty(_current.Token);

    /// <summary>本机设备标识：优先读取落盘的标识，否则由 MachineGuid 和机器名哈希生成并落盘。</summary>
    public static string DeviceId => _deviceId ??= ResolveDeviceId();

    public static string DeviceName
    {
        get
        {
            var name = Environment.MachineName + " · Windows";
            // Cut to at most 100 characters, so a very long machine name loses its tail, including
            // the suffix.
            return name.Length <= 100 ? name : name[..100];
        }
    }

    /// <summary>
    /// Order: use the cached file if it looks valid, otherwise hash registry and machine data and
    /// try to cache the result on disk.
    /// </summary>
    private static string ResolveDeviceId()
    {
        try
        {
            if (File.Exists(DeviceIdFile))
            {
                var cached = File.ReadAllText(DeviceIdFile).Trim();
                // A cached value is accepted only if it has at least 16 characters after trimming;
                // a shorter or unreadable value falls through, and the new id is written over it.
                if (cached.Length >= 16) return cached;
            }
        }
        catch (Exception ex) { LogService.Debug("读取设备标识失败: " + ex.Message); }

        // If the registry read fails or the value is absent, this stays empty, and the id then
        // depends only on the machine name and the fixed suffix.
        string machine = string.Empty;
        try
        {
            machine = Microsoft.Win32.Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Cryptography", "MachineGuid", null)?.ToString()
                ?? string.Empty;
        }
        catch (Exception ex) { LogService.Debug("读取 MachineGuid 失败: " + ex.Message); }

        var raw = machine + "|" + Environment.MachineName + "|ColumbiaLauncher";
        // SHA-256 gives 32 bytes, which is 64 hex characters; after lowercasing, the first 32 are
        // kept. The id is therefore always 32 characters and passes the length check on the next
        // read.
        var id = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(raw)))
            .ToLowerInvariant()[..32];

        // A failed write is only logged. The id is still returned and cached in memory, and the
        // same inputs rebuild the same id on the next run.
        try
        {
            if (!Directory.Exists(StorageDir)) Directory.CreateDirectory(StorageDir);
            File.WriteAllText(DeviceIdFile, id);
        }
        catch (Exception ex) { LogService.Debug("保存设备标识失败: " + ex.Message); }

        return id;
    }

    /// <summary>
    /// Every failure path returns null without touching _current. Only a record with a non-blank
    /// token replaces the in-memory state.
    /// </summary>
    public static LicenseInfo? LoadSaved()
    {
        try
        {
            if (!File.Exists(LicenseFile)) return null;
            var plain = AuthSession.Unprotect(File.ReadAllBytes(LicenseFile));
            // An empty result from Unprotect is treated as no license rather than as an error.
            if (plain.Length == 0) return null;
            var stored = JsonSerializer.Deserialize<StoredLicense>(Encoding.UTF8.GetString(plain));
            if (stored is null || string.IsNullOrWhiteSpace(stored.Token)) return null;

            _current = new LicenseInfo
            {
                Code = stored.Code,
                Note = stored.Note,
                ExpiresAt = stored.ExpiresAt,
                Token = stored.Token,
                DeviceName = stored.DeviceName,
                ActivatedAt = stored.ActivatedAt,
                LastCheckedAt = stored.LastCheckedAt,
            };
            return _current;
        }
        catch (Exception ex)
        {
            LogService.Debug("读取本地授权失败: " + ex.Message);
            return null;
        }
    }

    /// <summary>
    /// _current is updated only if no exception occurs. If Protect returns an empty blob, nothing
    /// is written, but memory is still updated. SavedAt is written to disk only and is never read
    /// back.
    /// </summary>
    private static void Save(LicenseInfo info)
    {
        try
        {
            if (!Directory.Exists(StorageDir)) Directory.CreateDirectory(StorageDir);
            var stored = new StoredLicense
            {
                Code = info.Code,
                Note = info.Note,
                ExpiresAt = info.ExpiresAt,
                Token = info.Token,
                DeviceName = info.DeviceName,
                ActivatedAt = info.ActivatedAt,
                LastCheckedAt = info.LastCheckedAt,
                SavedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            };
            var plain = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(stored));
            var blob = AuthSession.Protect(plain);
            if (blob.Length > 0) File.WriteAllBytes(LicenseFile, blob);
            _current = info;
        }
        catch (Exception ex)
        {
            LogService.Warn("保存授权失败: " + ex.Message);
        }
    }

    public static void Clear()
    {
        // Memory is cleared before the delete, so IsActivated turns false even when the file
        // cannot be removed.
        _current = null;
        try
        {
            if (File.Exists(LicenseFile)) File.Delete(LicenseFile);
        }
        catch (Exception ex) { LogService.Debug("清除本地授权失败: " + ex.Message); }
    }

    // ------------------------------------------------------------------
    // 解析并校验授权文件（离线，就是验签）
    // ------------------------------------------------------------------

    public sealed class FileParseResult
    {
        public bool Ok { get; init; }
        public string Message { get; init; } = string.Empty;
        public string Code { get; init; } = string.Empty;
        public string Site { get; init; } = string.Empty;
        /// <summary>
        /// For signed files this is the hash of the bundled certificate, not the text stored in the
        /// file; it is empty for a bare code.
        /// </summary>
        public string Fingerprint { get; init; } = string.Empty;
        /// <summary>
        /// Unix seconds; 0 when the file gives no expiry or for a bare code.
        /// </summary>
        public long ExpiresAt { get; init; }
        /// <summary>
        /// The trimmed input; ActivateAsync sends this to the server, not just the code.
        /// </summary>
        public string Raw { get; init; } = string.Empty;
    }

    /// <summary>
    /// 解析授权文件并用内置服务器证书的 RSA 公钥校验签名。
    /// </summary>
    public static FileParseResult ParseFile(string text)
    {
        // Checks run from cheapest to costliest, and each failure returns Ok=false with a message
        // for the user.
        if (string.IsNullOrWhiteSpace(text))
            return new FileParseResult { Message = "授权文件内容为空。" };

        var trimmed = text.Trim();
        if (trimmed.Length > 8000)
            return new FileParseResult { Message = "授权文件内容异常（过大）。" };

        // The marker may appear anywhere in the text. Without it, only the bare-code form is
        // accepted, with no site, fingerprint or expiry, so ActivateAsync skips its fingerprint
        // comparison.
        if (trimmed.IndexOf("KLKEY1.", StringComparison.Ordinal) < 0)
        {
            // 也支持直接粘贴授权码：此时没有 site/fp/exp 可校验，交由服务器校验
            var bare = trimmed.ToUpperInvariant();
            if (bare.StartsWith("KLC", StringComparison.Ordinal) && bare.Length >= 19)
                return new FileParseResult
                {
                    Ok = true,
                    Code = bare,
                    Raw = trimmed,
                    Message = "已识别为授权码（未含签名，将由服务器校验）。",
                };
            return new FileParseResult { Message = "这不是有效的授权文件，请选择 .klkey 文件。" };
        }

        // PEM 包装：去掉 BEGIN/END 行即可
        var body = string.Empty;
        // Example: the lines "-----BEGIN X-----", "KLKEY1.ab", "cd.ef" and "-----END X-----" join
        // into "KLKEY1.abcd.ef". Trimming also drops a trailing '\r' on each line.
        foreach (var line in trimmed.Split('\n'))
        {
            var l = line.Trim();
            if (l.Length == 0 || l.StartsWith("-----", StringComparison.Ordinal)) continue;
            body += l;
        }

        var parts = body.Split('.');
        // Exactly three dot-separated segments are required, and the first must match the prefix
        // exactly.
        if (parts.Length != 3 || !parts[0].Equals("KLKEY1", StringComparison.Ordinal))
            return new FileParseResult { Message = "授权文件结构损坏，请重新下载。" };

        byte[] payload, signature;
        try
        {
            payload = Base64UrlDecode(parts[1]);
            signature = Base64UrlDecode(parts[2]);
        }
        catch (Exception)
        {
            return new FileParseResult { Message = "授权文件内容损坏（编码错误）。" };
        }

        try
        {
            if (!File.Exists(CertPath))
                return new FileParseResult { Message = "内置服务器证书缺失，请重新安装启动器。" };

            var der = File.ReadAllBytes(CertPath);
            using var cert = X509CertificateLoader.LoadCertificate(der);
            using var rsa = cert.GetRSAPublicKey();
            if (rsa is null)
                return new FileParseResult { Message = "内置证书不含 RSA 公钥。" };

            // The signature covers the raw decoded payload bytes (SHA-256, PKCS#1 v1.5), and the
            // JSON is parsed only after it verifies.
            if (!rsa.VerifyData(payload, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                return new FileParseResult { Message = "授权文件签名无效：文件被修改过，或不是本站签发。" };

            using var doc = JsonDocument.Parse(payload);
            var root = doc.RootElement;
            // A missing or null field becomes an empty string or 0. A non-string value makes
            // GetString throw, which ends in the catch below.
            string code = root.TryGetProperty("code", out var c) ? (c.GetString() ?? string.Empty) : string.Empty;
            string site = root.TryGetProperty("site", out var s) ? (s.GetString() ?? string.Empty) : string.Empty;
            string fp = root.TryGetProperty("fp", out var f) ? (f.GetString() ?? string.Empty).ToUpperInvariant()
                                                             : string.Empty;
            long exp = root.TryGetProperty("exp", out var e) && e.TryGetInt64(out var ev) ? ev : 0;

            if (code.Length < 10)
                return new FileParseResult { Message = "授权文件缺少授权码。" };

            // 用内置证书算一遍指纹，和授权里记的比对
            var liveFp = Convert.ToHexString(SHA256.HashData(der));
            // Applied only when the file carries a fingerprint. liveFp is uppercase hex, and case
            // is ignored in the comparison.
            if (!string.IsNullOrEmpty(fp) && !string.Equals(fp, liveFp, StringComparison.OrdinalIgnoreCase))
                return new FileParseResult { Message = "授权文件的签发证书与本启动器不匹配。" };

            // An exp of 0 means no expiry. Any positive timestamp earlier than now is rejected,
            // shown as a local date.
            if (exp > 0 && DateTimeOffset.FromUnixTimeSeconds(exp) < DateTimeOffset.UtcNow)
                return new FileParseResult
                {
                    Message = $"授权已于 {DateTimeOffset.FromUnixTimeSeconds(exp).ToLocalTime():yyyy-MM-dd} 过期。",
                };

            return new FileParseResult
            {
                Ok = true,
                Code = code,
                Site = site,
                Fingerprint = liveFp,
                ExpiresAt = exp,
                Raw = trimmed,
                Message = "签名有效",
            };
        }
        catch (Exception ex)
        {
            LogService.Warn("授权文件验签异常: " + ex.Message);
            return new FileParseResult { Message = "授权文件校验失败：" + ex.Message };
        }
    }

    /// <summary>
    /// Example: "YWI" has length 3, gets one '=' and decodes to "ab". A length with remainder 1 is
    /// left unpadded and makes FromBase64String throw, which the caller reports as an encoding
    /// error.
    /// </summary>
    private static byte[] Base64UrlDecode(string value)
    {
        var b64 = value.Replace('-', '+').Replace('_', '/');
        switch (b64.Length % 4)
        {
            case 2: b64 += "=="; break;
            case 3: b64 += "="; break;
        }
        return Convert.FromBase64String(b64);
    }

    // ------------------------------------------------------------------
    // 联网：激活 / 复核 / 绑定账号
    // ------------------------------------------------------------------

    private static HttpClient CreateClient() =>
        CertificatePolicy.CreateClient(
            TimeSpan.FromSeconds(20),
            $"ColumbiaLauncher/{RalmeMex.Models.Config.AppVersion.Current} (Windows; SeltenorForum)",
            "application/json",
            true);

    /// <summary>
    /// Network marks replies where no usable answer came back, and VerifySavedAsync then keeps the
    /// local license instead of clearing it.
    /// </summary>
    private sealed class ApiReply
    {
        public bool Ok { get; init; }
        public string Message { get; init; } = string.Empty;
        public string Code { get; init; } = string.Empty;
        public JsonElement Root { get; init; }
        public bool Network { get; init; }
    }

    private static async Task<ApiReply> PostAsync(string path, object payload, CancellationToken ct)
    {
        try
        {
            // Each request builds and disposes its own client through CertificatePolicy, with a
            // 20-second timeout.
            using var http = CreateClient();
            var json = JsonSerializer.Serialize(payload);
            using var content = new StringContent(json, Encoding.UTF8, "application/json");
            // A non-success HTTP status does not throw here; the body is still parsed, and ok
            // comes only from the JSON.
            using var response = await http.PostAsync($"https://forum.example/wp-json/launcher/v1{path}", content, ct);
            var body = await response.Content.ReadAsStringAsync(ct);
            if (string.IsNullOrWhiteSpace(body))
                return new ApiReply { Message = "服务器无响应，请稍后重试。", Network = true };

            using var doc = JsonDocument.Parse(body);
            // Cloned so that Root stays usable after the JsonDocument is disposed at the end of
            // this method.
            var root = doc.RootElement.Clone();
            // True only for the JSON literal true; 1 or the string "true" count as failure.
            bool ok = root.TryGetProperty("ok", out var o) && o.ValueKind == JsonValueKind.True;
            string msg = root.TryGetProperty("message", out var m) && m.ValueKind == JsonValueKind.String
                ? (m.GetString() ?? string.Empty) : string.Empty;
            string code = root.TryGetProperty("code", out var co) && co.ValueKind == JsonValueKind.String
                ? (co.GetString() ?? string.Empty) : string.Empty;

            return new ApiReply { Ok = ok, Message = msg, Code = code, Root = root };
        }
        catch (TaskCanceledException)
        {
            // Covers both the client timeout and caller cancellation, and both are reported as a
            // timeout with Network=true.
            return new ApiReply { Message = "连接服务器超时，请检查网络后重试。", Network = true };
        }
        catch (HttpRequestException ex)
        {
            LogService.Warn("授权接口请求失败: " + ex.Message);
            return new ApiReply { Message = "无法连接论坛服务器，请检查网络。", Network = true };
        }
        catch (Exception ex)
        {
            LogService.Error("授权接口异常", ex);
            // Any other failure, including a body that is not JSON, is also flagged as Network.
            return new ApiReply { Message = "授权请求出现异常，请稍后重试。", Network = true };
        }
    }

    public static async Task<LicenseCheckResult> ActivateAsync(
        string text, Action<LicenseStage, string>? report = null, CancellationToken ct = default)
    {
        // The awaited delays take ct, so a cancellation during them throws out of the method
        // instead of returning a result.
        report?.Invoke(LicenseStage.Format, "正在读取授权文件…");
        await Task.Delay(120, ct);

        var parsed = ParseFile(text);
        if (!parsed.Ok)
            return new LicenseCheckResult { Message = parsed.Message };

        report?.Invoke(LicenseStage.Signature, "签名校验通过");
        await Task.Delay(120, ct);

        report?.Invoke(LicenseStage.ServerTrust, "正在校验服务器身份…");
        // A cached ServerTrust.Last result is reused only if it passed and recorded a positive
        // ElapsedMs; otherwise a fresh VerifyAsync runs.
        var trust = ServerTrust.Last is { Ok: true, ElapsedMs: > 0 } recent
            ? recent : await ServerTrust.VerifyAsync(ct);
        if (!trust.Ok)
            return new LicenseCheckResult { Message = "服务器身份校验未通过：" + trust.Message, Offline = true };

        // 把授权文件里记的那张证书指纹，和刚建立 TLS 的那张比对：
        // 授权文件指纹对不上说明它不是发给这个服务器的，拒绝激活。
        if (!string.IsNullOrEmpty(parsed.Fingerprint)
            && !string.Equals(parsed.Fingerprint, trust.Fingerprint, StringComparison.OrdinalIgnoreCase))
            return new LicenseCheckResult { Message = "授权文件与当前服务器不是同一签发方。" };
        // A bare code has an empty Fingerprint, so it always passes the comparison above.
        report?.Invoke(LicenseStage.ServerTrust, "服务器身份校验通过");
        await Task.Delay(100, ct);

        report?.Invoke(LicenseStage.Activate, "正在向服务器申请激活…");
        var reply = await PostAsync("/license/activate", new Dictionary<string, object>
        {
            ["license"] = parsed.Raw,
            ["device_id"] = DeviceId,
            ["device_name"] = DeviceName,
        }, ct);

        // The server's own message is shown when present, and Offline mirrors the Network flag.
        if (!reply.Ok)
            return new LicenseCheckResult
            {
                Message = string.IsNullOrWhiteSpace(reply.Message) ? "激活失败。" : reply.Message,
                Offline = reply.Network,
            };

        var token = reply.Root.TryGetProperty("license_token", out var tk) ? (tk.GetString() ?? string.Empty) : string.Empty;
        if (string.IsNullOrEmpty(token))
            return new LicenseCheckResult { Message = "服务器未返回授权凭证，请重试。" };

        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // The code falls back to the parsed one if the server sends null. A missing expires_at
        // becomes 0, which later checks treat as no expiry.
        var info = new LicenseInfo
        {
            Code = reply.Root.TryGetProperty("code", out var co) ? (co.GetString() ?? parsed.Code) : parsed.Code,
            Note = reply.Root.TryGetProperty("note", out var n) ? (n.GetString() ?? string.Empty) : string.Empty,
            ExpiresAt = reply.Root.TryGetProperty("expires_at", out var ex) && ex.TryGetInt64(out var evv) ? evv : 0,
            Token = token,
            DeviceName = DeviceName,
            ActivatedAt = now,
            LastCheckedAt = now,
        };

        report?.Invoke(LicenseStage.Save, "正在保存授权…");
        // Save also sets _current, so IsActivated is true once this returns without an exception.
        Save(info);
        await Task.Delay(80, ct);

        report?.Invoke(LicenseStage.Done, "授权成功");
        // Only a prefix is logged, for example "KLC1234567" becomes "KLC123…", along with the
        // first 8 characters of the device id.
        var shownCode = info.Code is { Length: > 6 } ? info.Code[..6] + "…" : info.Code;
        LogService.Info($"授权激活成功：{shownCode}（{DeviceId[..8]}…）");
        return new LicenseCheckResult { Ok = true, Info = info, Message = "授权成功" };
    }

    /// <summary>启动时复核：以凭证为准联网核对，网络不通则沿用上次成功记录（含过期判断）。</summary>
    public static async Task<LicenseCheckResult> VerifySavedAsync(CancellationToken ct = default)
    {
        // LoadSaved also loads the record into _current.
        var saved = LoadSaved();
        if (saved is null)
            return new LicenseCheckResult { Message = "本机尚未导入授权文件。" };

        // 先看本机缓存的到期时间，过期直接拦，不依赖网络
        if (saved.ExpiresAt > 0 && DateTimeOffset.FromUnixTimeSeconds(saved.ExpiresAt) < DateTimeOffset.UtcNow)
        {
            Clear();
            return new LicenseCheckResult { Message = "授权已过期，请联系管理员。" };
        }

        var reply = await PostAsync("/license/verify", new Dictionary<string, object>
        {
            ["license_token"] = saved.Token,
            ["device_id"] = DeviceId,
        }, ct);

        // A confirmed token refreshes LastCheckedAt, fills ActivatedAt if it was never set, and
        // writes the record back.
        if (reply.Ok)
        {
            saved.LastCheckedAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            if (saved.ActivatedAt <= 0) saved.ActivatedAt = saved.LastCheckedAt;
            Save(saved);
            return new LicenseCheckResult { Ok = true, Info = saved, Message = "授权有效" };
        }

        // On this path, the cached ExpiresAt check above is the only expiry gate; the age of
        // LastCheckedAt is not checked.
        if (reply.Network)
        {
            LogService.Warn("授权校验联网失败，使用本地授权继续：" + reply.Message);
            return new LicenseCheckResult { Ok = true, Info = saved, Offline = true, Message = "离线校验" };
        }

        // An explicit rejection from the server removes the license from memory and disk.
        Clear();
        return new LicenseCheckResult
        {
            Message = string.IsNullOrWhiteSpace(reply.Message) ? "授权已失效，请重新导入。" : reply.Message,
        };
    }

    /// <summary>
    /// Does nothing unless both a login token and an activated license exist. The reply is not
    /// inspected, so a bind failure has no effect on the caller.
    /// </summary>
    public static async Task BindToAccountAsync(string authToken, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(authToken) || !IsActivated) return;
        try
        {
            await PostAsync("/license/bind", new Dictionary<string, object>
            {
                ["auth_token"] = authToken,
                ["license_token"] = _current?.Token!,
            }, ct);
        }
        catch (Exception ex) { LogService.Debug("绑定授权到账号失败（忽略）: " + ex.Message); }
    }

    /// <summary>
    /// The shape of the JSON inside the protected file, which uses the default property names of
    /// the C# members.
    /// </summary>
    private sealed class StoredLicense
    {
        public string Code { get; set; } = string.Empty;
        public string Note { get; set; } = string.Empty;
        public long ExpiresAt { get; set; }
        public string Token { get; set; } = string.Empty;
        public string DeviceName { get; set; } = string.Empty;
        public long ActivatedAt { get; set; }
        public long LastCheckedAt { get; set; }
        public string SavedAt { get; set; } = string.Empty;
    }
}
