/*
 * Verifies the server's identity before launch. VerifyAsync reads the bundled PEM certificate,
 * fetches a handshake response over strict TLS and base64-decodes the signed payload and
 * signature. It then checks the RSA signature, the fingerprint and the timestamp, in that order.
 * Every outcome, pass or fail, is stored in the shared static _last, which Last exposes, and is
 * logged. All failures go through Fail so they also carry the elapsed time.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeMex.Models.Service;

/// <summary>
/// 服务器身份验签。
///
/// 启动前向 /handshake 要一份签名：载荷里带时间戳与证书指纹，启动器用内置证书的公钥验签。
/// 这样即便解析/抓包层被劫持，也无法伪造「服务器端」签名。
///
/// 语义：
/// - 时间戳超出 15 分钟窗口即视为无效，指纹与内置证书不一致同样拒绝。
/// - 客户端只信任内置证书。
/// </summary>
public sealed class ServerTrustResult
{
    public bool Ok { get; init; }
    public string Message { get; init; } = string.Empty;
    public string SiteName { get; init; } = string.Empty;
    public string Fingerprint { get; init; } = string.Empty;
    public DateTimeOffset? CertValidTo { get; init; }
    public long ElapsedMs { get; init; }
}

public static class ServerTrust
{
    /// <summary>验签接口超时（秒）。比其他清单接口宽松，给服务器算一份签名留出余量。</summary>
    public const int TimeoutSeconds = 8;

    /// <summary>签名时间戳与本机时间允许的偏差（秒）。放宽到 15 分钟，避开普通的时钟漂移。</summary>
    private const long TimestampSkewSeconds = 900;

    /// <summary>
    /// Holds the outcome of the most recent VerifyAsync call and is replaced on every call. It is
    /// null until the first call.
    /// </summary>
    private static ServerTrustResult? _last;

    private static string CertPath => System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", "cert", "seltenor-server.pem");

    public static ServerTrustResult? Last => _last;

    public static async Task<ServerTrustResult> VerifyAsync(CancellationToken outer = default)
    {
        var sw = Stopwatch.StartNew();
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(outer);
        // This single deadline covers both the certificate read and the HTTP request, and the
        // outer token can still cancel earlier. The HttpClient's own Timeout sets a second limit
        // of the same length.
        cts.CancelAfter(TimeSpan.FromSeconds(TimeoutSeconds));

        // 证书必须随安装包带来：它就是信任根。
        string certPem;
        try
        {
            if (!System.IO.File.Exists(CertPath))
                return Fail("内置服务器证书缺失，请重新安装启动器。", sw: sw);
            certPem = await System.IO.File.ReadAllTextAsync(CertPath, cts.Token);
        }
        catch (Exception ex) { return Fail("读取内置证书失败：" + ex.Message, sw: sw); }

        string payloadJson;
        byte[] payload, signature;
        long ts;
        string fingerprint, name;
        try
        {
            using var handler = CertificatePolicy.CreateHandler(TimeSpan.FromSeconds(6), strictTls: true);
            using var http = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(TimeoutSeconds) };
            http.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", $"ColumbiaLauncher/{RalmeMex.Models.Config.AppVersion.Current} (Windows)");
            http.DefaultRequestHeaders.TryAddWithoutValidation("Accept", "application/json");
            using var resp = await http.GetAsync("https://launcher-site.example/wp-json/seltenor/v1/handshake", cts.Token);
            if (!resp.IsSuccessStatusCode)
                return Fail($"服务器握手接口返回 HTTP {(int)resp.StatusCode}。", sw: sw);
            payloadJson = await resp.Content.ReadAsStringAsync(cts.Token);
        }
        catch (OperationCanceledException) { return Fail($"连接服务器超时（超过 {TimeoutSeconds} 秒）。", sw: sw); }
        catch (Exception ex) { return Fail("无法连接授权服务器：" + ex.Message, sw: sw); }

        try
        {
            using var doc = JsonDocument.Parse(payloadJson);
            var root = doc.RootElement;
            // A missing "ok" fails here. An "ok" that is not a boolean makes GetBoolean throw, and
            // the catch below reports that as a format error.
            if (!root.TryGetProperty("ok", out var okEl) || !okEl.GetBoolean())
                return Fail("服务器未返回有效握手数据。", sw: sw);
            // 验签必须逐字节覆盖服务器实际签下去的那段 JSON，不能拆开重排，否则校验必然失败。
            payload = Convert.FromBase64String(root.GetProperty("payload_raw").GetString() ?? string.Empty);
            signature = Convert.FromBase64String(root.GetProperty("signature").GetString() ?? string.Empty);
            fingerprint = (root.GetProperty("fingerprint").GetString() ?? string.Empty).ToUpperInvariant();
        }
        catch (Exception ex) { return Fail("握手数据格式错误：" + ex.Message, sw: sw); }

        // A field that is present but JSON null becomes an empty string and decodes to zero bytes,
        // so it is rejected here. A field that is missing entirely already threw in GetProperty
        // above.
        if (payload.Length == 0 || signature.Length == 0)
            return Fail("握手签名为空。", sw: sw);

        // 时间戳与站点名只从签名覆盖的那段原始载荷里取，与签名绑定在一起。
        try
        {
            using var signedDoc = JsonDocument.Parse(payload);
            var pl = signedDoc.RootElement;
            // "ts" is required and must fit a 64-bit integer; "name" is optional and defaults to
            // empty. Because both are parsed from the signed bytes, they are only trusted once
            // VerifyData below passes.
            ts = pl.GetProperty("ts").GetInt64();
            name = pl.TryGetProperty("name", out var n) ? (n.GetString() ?? "") : "";
        }
        catch (Exception ex) { return Fail("握手数据格式错误：" + ex.Message, sw: sw); }

        try
        {
            // These are the UTF-8 bytes of the PEM text. The same bytes are used to load the
            // certificate and to compute the fingerprint.
            var certBytes = System.Text.Encoding.UTF8.GetBytes(certPem);
            using var cert = X509CertificateLoader.LoadCertificate(certBytes);
            using var rsa = cert.GetRSAPublicKey();
            if (rsa == null)
                return Fail("内置证书不含 RSA 公钥。", name, sw);

            // 必须与服务器端签名时的算法一致：RSASSA-PKCS1-v1_5 + SHA-256。
            if (!rsa.VerifyData(payload, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                return Fail("服务器签名校验未通过，可能连接到了伪造的服务器。", name, sw);

            // The fingerprint is SHA-256 over the PEM file's text bytes, not over the DER
            // certificate, written as 64 uppercase hex characters. A server-side value only
            // matches if it is computed the same way.
            string localFp = Convert.ToHexString(SHA256.HashData(certBytes));
            if (!string.IsNullOrEmpty(fingerprint) && !string.Equals(localFp, fingerprint, StringComparison.OrdinalIgnoreCase))
                return Fail("服务器证书指纹与内置证书不一致。", name, sw);

            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // The window is symmetric. With now = 1000, a ts of 1900 gives a difference of 900 and
            // passes, while a ts of 1901 gives 901 and fails; the same holds for timestamps in the
            // past.
            if (Math.Abs(now - ts) > TimestampSkewSeconds)
                return Fail("握手时间戳异常（客户端与本机时间可能偏差过大）。", name, sw);

            var result = new ServerTrustResult
            {
                Ok = true,
                Message = "服务器身份已验证",
                SiteName = name,
                Fingerprint = localFp,
                CertValidTo = new DateTimeOffset(cert.NotAfter.ToUniversalTime()),
                ElapsedMs = sw.ElapsedMilliseconds,
            };
            _last = result;
            // The range [..16] is always valid, because a SHA-256 hex string is always 64
            // characters long.
            LogService.Info($"服务器证书校验通过：{name}，指纹 {localFp[..16]}…，耗时 {result.ElapsedMs}ms");
            return result;
        }
        catch (Exception ex)
        {
            return Fail("证书校验异常：" + ex.Message, name, sw);
        }
    }

    /// <summary>
    /// Failures overwrite _last too, so Last reports them. The site name is filled in only once the
    /// signed payload has been parsed; before that it stays empty.
    /// </summary>
    private static ServerTrustResult Fail(string msg, string site = "", Stopwatch? sw = null)
    {
        var r = new ServerTrustResult { Ok = false, Message = msg, SiteName = site, ElapsedMs = sw?.ElapsedMilliseconds ?? 0 };
        _last = r;
        LogService.Warn("服务器证书校验失败: " + msg);
        return r;
    }
}
