/*
 * Holds one process-wide switch for HTTPS certificate checking. The switch is read from the
 * settings store when the class is first used and kept in a volatile field, so every thread sees
 * changes. Handlers built by CreateHandler or passed to Apply get a validation callback that reads
 * the switch on each TLS handshake, so toggling it with Set needs no new clients. CreateClient
 * adds default headers on top of such a handler.
 */
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace RalmeMex.Models.Service;

/// <summary>
///     HTTPS 证书校验开关的唯一来源。
///     社区服务器证书大多是自签/内网 CA，校验一开就连不上，所以默认关闭；
///     该开关持久化在设置中心，可在应用内随时开启以信任服务器证书。
///     全局所有 HttpClient 都应经此处构造，避免各服务自行决定。
/// </summary>
public static class CertificatePolicy
{
    /// <summary>
    /// Read once on first use of the class; after that, only Set and Reload write it.
    /// </summary>
    private static volatile bool _verify = LoadInitial();
    private static int _warned;

    private static bool LoadInitial()
    {
        try
        {
            // 未落盘时取默认值 false：保持历史行为（关闭校验），避免自签证书连不上。
            return Config.AppSettings.Load().VerifyServerCertificate;
        }
        catch
        {
            // Any failure to load settings falls back to not verifying, the same value an unsaved
            // setting gives.
            return false;
        }
    }

    /// <summary>当前是否在校验 HTTPS 证书。</summary>
    public static bool VerifyEnabled => _verify;

    /// <summary>设置开关并立刻生效（同时写回设置中心）。</summary>
    public static void Set(bool verify)
    {
        // The in-memory switch changes first, so even if saving below fails, the new value applies
        // until the process restarts.
        _verify = verify;
        try
        {
            Config.AppSettings.Update(s => s.VerifyServerCertificate = verify);
        }
        catch (Exception ex)
        {
            LogService.Warn($"保存证书校验开关失败：{ex.Message}");
        }

        LogService.Info(verify ? "已开启 HTTPS 证书校验" : "已关闭 HTTPS 证书校验（忽略证书链错误）");
    }

    /// <summary>从磁盘重读开关（极少使用，例如外部修改了设置文件）。</summary>
    public static void Reload() => _verify = LoadInitial();

    /// <summary>
    ///     远端证书校验回调。
    ///     关闭时永远放行；开启时按 SslPolicyErrors 严格判定。
    /// </summary>
    public static bool Validate(
        X509Certificate? cert,
        X509Chain? chain,
        SslPolicyErrors errors)
    {
        if (!_verify) return true;
        // With checking on, any error flag, such as a name mismatch or an untrusted chain, rejects
        // the certificate.
        return errors == SslPolicyErrors.None;
    }

    /// <summary>
    ///     确保 handler 带上证书策略；其上已有回调则保留原样。
    /// </summary>
    public static SocketsHttpHandler Apply(SocketsHttpHandler handler)
    {
        var ssl = handler.SslOptions;
        // A callback already set is kept, such as the strict one from CreateHandler; this is how
        // strictTls bypasses the switch.
        if (ssl.RemoteCertificateValidationCallback is null)
        {
            ssl.RemoteCertificateValidationCallback =
                (_, cert, chain, errors) =>
                {
                    // _warned is static and flipped with Interlocked.Exchange, so the warning is
                    // logged at most once per process across all handlers and threads. It fires on
                    // the first handshake made while checking is off.
                    if (!_verify && Interlocked.Exchange(ref _warned, 1) == 0)
                        LogService.Warn("HTTPS 证书校验已关闭：将接受任意服务器证书（设置 → 网络与安全 可重新开启）");

                    return Validate(cert, chain, errors);
                };
        }

        return handler;
    }

    /// <summary>
    ///     统一的 SocketsHttpHandler：带连接超时 + 证书策略。
    ///     strictTls 时不看开关，证书链必须完全有效。
    /// </summary>
    public static SocketsHttpHandler CreateHandler(TimeSpan? connectTimeout = null, bool useProxy = true,
        bool strictTls = false)
    {
        // Validation runs at the TLS handshake, so a toggle reaches connections opened after it;
        // pooled connections are retired within the ten-minute PooledConnectionLifetime.
        var handler = new SocketsHttpHandler
        {
            AllowAutoRedirect = true,
            PooledConnectionLifetime = TimeSpan.FromMinutes(10),
            ConnectTimeout = connectTimeout ?? TimeSpan.FromSeconds(10),
            UseProxy = useProxy
        };
        if (strictTls)
            handler.SslOptions.RemoteCertificateValidationCallback = (_, _, _, errors) => errors == SslPolicyErrors.None;
        return Apply(handler);
    }

    /// <summary>带应用 User-Agent / Accept 默认头的 HttpClient；noCache 时每个请求都带 Cache-Control: no-cache。</summary>
    public static HttpClient CreateClient(TimeSpan timeout, string userAgent, string accept = "application/json",
        bool useProxy = true, bool noCache = false)
    {
        // No connect timeout is passed, so the handler uses its 10-second default; the timeout
        // argument limits each whole request instead.
        var client = new HttpClient(CreateHandler(useProxy: useProxy))
        {
            Timeout = timeout
        };
        client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", userAgent);
        // A null or empty accept leaves out the Accept header entirely.
        if (!string.IsNullOrEmpty(accept))
            client.DefaultRequestHeaders.TryAddWithoutValidation("Accept", accept);
        if (noCache)
            client.DefaultRequestHeaders.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue { NoCache = true };

        return client;
    }
}
