/*
 * Checks a signed update manifest and decides whether, and how, to offer an update. Manifest bytes
 * come from an optional beta source and then from each entry of ManifestUrls. Each copy's detached
 * signature is checked over the raw bytes before any JSON is parsed. Parse turns verified bytes
 * into an UpdateManifest or throws. CheckAsync then picks the highest version and maps the outcome
 * to an UpdateCheckStatus, applying skip, rollout and force rules. ToAppUpdateInfo and
 * ToAppUpdateInfoAsync turn the chosen manifest into the app-wide update record, and every
 * download goes through the one static HttpClient.
 */
using System.Net.Http;
using System.Text.Json;
using RalmeMex.Models.Config;

namespace RalmeMex.Models.Service
{
    /// <summary>
    /// 签名更新清单：拉取 → 签名校验 → 解析 → 判断是否有新版本。
    ///
    /// 更新服务器落地点：
    /// <code>
    /// deploy/launcher/
    ///   manifest.json          当前发布清单
    ///   manifest.json.sig      对上面文件字节的签名
    /// </code>
    /// 更新包由 manifest.assets.x64.mirrors 提供下载备用源。
    /// </summary>
    public static class UpdateManifestService
    {
        /// <summary>
        /// Same address as the second entry of ManifestUrls.
        /// </summary>
        public const string ManifestMirrorUrl =
            "https://gitee.com/example-owner/launcher/raw/master/dist/manifest.json";

        /// <summary>
        /// Upper bound for a manifest body, 256 KiB, enforced by GetBytesAsync against both the
        /// declared length and the bytes actually read.
        /// </summary>
        private const int MaxManifestBytes = 262144;
        /// <summary>
        /// Upper bound for the .sig file, 8 KiB, read before Base64 decoding.
        /// </summary>
        private const int MaxSignatureBytes = 8192;
        /// <summary>
        /// Per-request timeout given to the shared HttpClient; CheckAsync adds a separate 20-second
        /// limit per URL.
        /// </summary>
        private const int RequestTimeoutSeconds = 10;
        /// <summary>
        /// Compared as a string, so a numeric schema 1 also matches because GetString returns a
        /// number's raw text.
        /// </summary>
        private const string SchemaSupported = "1";
        /// <summary>
        /// Caps the files list and the remove list separately, at 4000 entries each.
        /// </summary>
        private const int MaxManifestFiles = 4000;
        /// <summary>
        /// Release-notes download cap, 64 KiB.
        /// </summary>
        private const int MaxNotesBytes = 65536;

        /// <summary>主清单地址和镜像，依次尝试。</summary>
        public static readonly IReadOnlyList<string> ManifestUrls =
        [
            "https://updates.example/launcher/manifest.json",
            "https://gitee.com/example-owner/launcher/raw/master/dist/manifest.json",
        ];

        /// <summary>
        /// A single client shared by every manifest, signature and notes download in this class,
        /// built when the type is first used.
        /// </summary>
        private static readonly HttpClient Http = CreateClient();

        private static HttpClient CreateClient()
        {
            // The user agent carries AppVersion.Current, and the timeout comes from
            // RequestTimeoutSeconds.
            return CertificatePolicy.CreateClient(
                timeout: TimeSpan.FromSeconds(RequestTimeoutSeconds),
                userAgent: $"ColumbiaLauncher/{AppVersion.Current} (Windows)",
                accept: "application/json, text/plain",
                true);
        }

        /// <summary>兼容旧调用点；beta 开关从本机设置读取。</summary>
        public static Task<UpdateCheckResult> CheckAsync(
            string currentVersion, string? deviceId, CancellationToken ct = default)
            => CheckAsync(currentVersion, deviceId, BetaChannel.IsBeta, ct);

        /// <summary>
        /// Order of work: feature gate, beta manifest, stable URLs in list order, pick between beta
        /// and stable, then the no-update, skipped-beta, rollout and force checks, in that order.
        /// </summary>
        public static async Task<UpdateCheckResult> CheckAsync(
            string currentVersion, string? deviceId, bool beta,
            CancellationToken ct = default)
        {
            // With the feature off, no network request is made at all.
            if (!AppFeatures.SignedUpdateEnabled)
            {
                return new UpdateCheckResult
                {
                    Status = UpdateCheckStatus.Disabled,
                    Message = "签名更新未启用",
                };
            }

            // 依次从主服务器和镜像拉清单，遇到比当前版本新的就停下，否则取版本号更高的那份。
            UpdateManifest? best = null;
            // Used only for the debug log line naming where the chosen manifest came from.
            string bestSource = string.Empty;

            // 使用者开通测试通道时先看它自己那份清单。没有或连不上 → 照旧走稳定清单。
            // 测试版清单单独验证、单独解析，取到了先记着，下面再和稳定清单比版本号。
            UpdateManifest? betaBest = null;
            // Beta problems are only logged and never set signatureInvalid or formatInvalid, so a
            // broken beta manifest still falls through to the stable result.
            if (beta)
            {
                (byte[] Json, byte[] Sig)? pair = await BetaChannel.FetchBetaManifestAsync(ct);
                if (pair is { } p)
                {
                    // The signature covers the exact downloaded bytes, so it is checked before
                    // Parse ever sees them.
                    if (VerifySignature(p.Json, p.Sig, out string betaSigError))
                    {
                        try
                        {
                            betaBest = Parse(p.Json);
                            // ToAppUpdateInfo reads this flag so that a beta manifest never
                            // becomes a forced update.
                            betaBest.FromBetaChannel = true;
                            LogService.Info($"使用测试版更新清单");
                        }
                        catch (Exception ex)
                        {
                            LogService.Warn($"测试版清单格式错误：{ex.Message}");
                        }
                    }
                    else
                    {
                        LogService.Warn($"测试版清单签名校验失败：{betaSigError}");
                    }
                }
            }

            // When no manifest survives, this flag outranks formatInvalid, which outranks a plain
            // network error.
            bool signatureInvalid = false;
            // 清单签名合法但字段不合法（非法 remove、多空格 SHA 等）。
            // 与网络问题分开，否则"找不到更新"会盖住真正的服务器文件问题。
            bool formatInvalid = false;

            // List order matters: once the best manifest so far is newer than currentVersion the
            // loop stops, so later URLs are read only when earlier ones fail or offer nothing
            // newer.
            foreach (string manifestUrl in ManifestUrls)
            {
                // The caller's token is checked once per URL, and this throw leaves CheckAsync.
                ct.ThrowIfCancellationRequested();
                byte[] manifestBytes;
                byte[] signature;
                try
                {
                    using CancellationTokenSource requestCts =
                        CancellationTokenSource.CreateLinkedTokenSource(ct);
                    // The 20 seconds cover the manifest and its .sig together, and linking keeps
                    // the caller's token in force as well.
                    requestCts.CancelAfter(TimeSpan.FromSeconds(20));
                    manifestBytes = await GetBytesAsync(
                        manifestUrl, MaxManifestBytes, requestCts.Token);
                    // The signature sits next to the manifest with ".sig" appended, for example
                    // ".../manifest.json.sig".
                    signature = await GetSignatureAsync(
                        manifestUrl + ".sig", requestCts.Token);
                }
                catch (OperationCanceledException) when (!ct.IsCancellationRequested)
                {
                    // Reached when the per-URL timer or the HttpClient timeout fires while the
                    // caller's token is still live; the next URL is tried.
                    LogService.Warn($"更新清单超时：{manifestUrl}");
                    continue;
                }
                catch (Exception ex)
                {
                    // Covers HTTP errors, size-cap and empty-body errors, and bad Base64 in the
                    // .sig. These count as download failures, not signature failures.
                    LogService.Warn($"更新清单下载失败（{manifestUrl}）：{ex.Message}");
                    continue;
                }

                // A copy that fails verification is never parsed, so its version cannot take part
                // in the comparison.
                if (!VerifySignature(manifestBytes, signature, out string sigError))
                {
                    signatureInvalid = true;
                    LogService.Warn(
                        $"更新清单签名校验失败（{manifestUrl}）：{sigError}");
                    continue;
                }

                try
                {
                    UpdateManifest parsed = Parse(manifestBytes);
                    // Only a strictly higher version replaces best, so on a tie the earlier URL
                    // wins. Example with current 1.3.0: the first URL gives 1.2.0, which is kept
                    // but not newer. The second gives 1.4.0, which replaces it, and the loop
                    // breaks.
                    if (best is null ||
                        IsNewerVersion(parsed.Version, best.Version))
                    {
                        best = parsed;
                        bestSource = manifestUrl;
                    }

                    // Tests best rather than parsed, because a lower parsed version leaves best
                    // unchanged.
                    if (IsNewerVersion(best.Version, currentVersion))
                        break;
                }
                catch (Exception ex)
                {
                    // The signature was valid but the content was rejected; the loop still moves
                    // on to the next URL.
                    formatInvalid = true;
                    LogService.Warn($"更新清单格式错误（{manifestUrl}）：{ex.Message}");
                }
            }

            if (best is not null)
            {
                LogService.Debug($"更新清单来源：{bestSource}（v{best.Version}）");
            }

            // Beta is kept unless stable is strictly newer. Beta 2.1.0 against stable 2.1.0 keeps
            // beta, while stable 2.2.0 wins.
            UpdateManifest? manifest = betaBest;
            bool usingBeta = betaBest is not null;
            if (best is not null && (betaBest is null ||
                IsNewerVersion(best.Version, betaBest.Version)))
            {
                if (betaBest is not null)
                    LogService.Info(
                        $"公开版 {best.Version} 比测试版 {betaBest.Version} 新，改用公开版");
                manifest = best;
                usingBeta = false;
            }
            // Nothing usable from any source; the flags decide which failure is reported.
            if (manifest is null)
            {
                if (signatureInvalid)
                    return new UpdateCheckResult
                    {
                        Status = UpdateCheckStatus.SignatureInvalid,
                        Message = "更新清单签名无效，已拒绝使用。请联系管理员确认发布渠道。"
                    };
                // 收到过签名合法但字段不合法的清单 → 数据问题，不是网络问题
                if (formatInvalid)
                    return new UpdateCheckResult
                    {
                        Status = UpdateCheckStatus.ManifestInvalid,
                        Message = "更新清单格式错误。"
                    };
                // Reached when every URL failed to download, or nothing was tried successfully.
                return new UpdateCheckResult
                {
                    Status = UpdateCheckStatus.NetworkError,
                    Message = "暂时无法连接更新服务器。"
                };
            }

            // The manifest is returned even when nothing is newer, so callers can still read its
            // fields.
            if (!IsNewerVersion(manifest.Version, currentVersion))
            {
                return new UpdateCheckResult
                {
                    Status = UpdateCheckStatus.NoUpdate,
                    Message = $"已是最新版本（{currentVersion}）。",
                    Manifest = manifest
                };
            }

            // 用户跳过过的测试版以后不再弹。只认完全相同的版本号，测试版一出新号照样提示。
            if (usingBeta &&
                string.Equals(AppSettings.Load().BetaSkippedVersion,
                              manifest.Version, StringComparison.OrdinalIgnoreCase))
            {
                // Manifest.Version has had a leading "v" stripped in Parse, so BetaSkippedVersion
                // is matched against that form, ignoring case.
                return new UpdateCheckResult
                {
                    Status = UpdateCheckStatus.NoUpdate,
                    Message = "已跳过这个测试版。",
                    Manifest = manifest
                };
            }

            // A device outside the rollout is told it is up to date; only the log records the real
            // reason.
            if (!InRollout(deviceId, manifest.Version, manifest.Rollout))
            {
                LogService.Info(
                    $"更新 {manifest.Version} 尚未对该设备开放（灰度 {manifest.Rollout}%）。");
                // The user-facing message stays generic here.
                return new UpdateCheckResult
                {
                    Status = UpdateCheckStatus.NoUpdate,
                    Message = "当前版本已是最新。",
                    Manifest = manifest
                };
            }

            // 测试版不强制：清单带 force=true 或低于最低版本时也一律按可选处理。
            bool forced = !usingBeta && (manifest.Force ||
                !string.IsNullOrWhiteSpace(manifest.MinSupported) &&
                IsNewerVersion(manifest.MinSupported!, currentVersion));

            // forced reads as Force || (min_supported set and newer than current), and a beta
            // manifest is never forced. Example: min_supported 1.5.0 with current 1.4.2 on stable
            // gives forced.
            string message = forced
                ? $"需要更新到 {manifest.Version} 才能继续使用。"
                : $"发现{(usingBeta ? "测试版" : "新版本")} {manifest.Version}。";

            // Logs the channel, the final force decision and the rollout percentage.
            LogService.Info($"更新可用：{currentVersion} → {manifest.Version}（通道={(usingBeta ? "beta" : "stable")}，force={forced}，rollout={manifest.Rollout}%）");

            // The same forced value picks both the status and the message above.
            return new UpdateCheckResult
            {
                Status = forced
                    ? UpdateCheckStatus.UpdateForced
                    : UpdateCheckStatus.UpdateAvailable,
                Message = message,
                Manifest = manifest
            };
        }

        /// <summary>
        /// 把清单转成全局更新信息。
        /// </summary>
        public static AppUpdateInfo? ToAppUpdateInfo(
            UpdateManifest manifest, string? releaseNotes = null)
        {
            // Returns null when the package URL is not absolute, so callers must handle the
            // absence of an update record.
            if (!Uri.TryCreate(manifest.PackageUrl, UriKind.Absolute, out Uri? pkgUri))
                return null;

            string fileName = Path.GetFileName(pkgUri.AbsolutePath);
            if (string.IsNullOrWhiteSpace(fileName)) return null;

            // 低于最低受支持版本时强制更新
            bool forceByMin = !string.IsNullOrWhiteSpace(manifest.MinSupported) &&
                              IsNewerVersion(manifest.MinSupported!, AppVersion.Current);

            // Notes fall back in turn to the argument, the inline notes, the notes URL, then
            // empty. A missing release date becomes DateTimeOffset.MinValue. SourceServer keeps
            // scheme, host and port only, and Force repeats the beta exemption used in CheckAsync.
            return new AppUpdateInfo
            {
                Version        = manifest.Version,
                ReleaseName    = $"Columbia Launcher {manifest.Version}",
                ReleaseNotes   = releaseNotes ?? manifest.Notes ?? manifest.NotesUrl ?? string.Empty,
                PublishedAt    = manifest.ReleasedAt ?? DateTimeOffset.MinValue,
                PackageUrl     = pkgUri.AbsoluteUri,
                PackageName    = fileName,
                PackageSize    = manifest.PackageSize,
                Sha256         = manifest.Sha256.ToLowerInvariant(),
                SourceServer   = pkgUri.GetLeftPart(UriPartial.Authority),
                MirrorUrls     = manifest.PackageMirrors,
                Force          = !manifest.FromBetaChannel && (manifest.Force || forceByMin),
                Files          = manifest.Files,
                FilesBase      = manifest.FilesBase,
                RemovedFiles   = manifest.Removed,
            };
        }

        /// <summary>清单带 notes_url 时拉 UTF-8 markdown。拉不到不影响提示弹出。</summary>
        public static async Task<AppUpdateInfo?> ToAppUpdateInfoAsync(
            UpdateManifest manifest, CancellationToken ct = default)
        {
            // 优先用清单里现成的文本
            string text = manifest.Notes?.Trim() ?? string.Empty;
            // A download is attempted only when there are no inline notes and the URL uses https.
            if (text.Length == 0 &&
                manifest.NotesUrl is { Length: > 0 } url &&
                url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                // A failed fetch yields null, which becomes empty text here.
                text = await TryFetchNotesAsync(url, ct) ?? string.Empty;
            }
            // When no text was found, the notes URL itself is passed on as the release notes.
            return ToAppUpdateInfo(manifest, text.Length > 0 ? text : manifest.NotesUrl);
        }

        /// <summary>发布说明不是签名保护内容；即使拉取失败也不能阻断已验签安装。</summary>
        private static async Task<string?> TryFetchNotesAsync(string url, CancellationToken ct)
        {
            // Every failure ends in null, so a missing notes file never blocks the update prompt.
            try
            {
                using CancellationTokenSource cts =
                    CancellationTokenSource.CreateLinkedTokenSource(ct);
                // An 8-second limit on top of the caller's token, with the body capped at
                // MaxNotesBytes.
                cts.CancelAfter(TimeSpan.FromSeconds(8));
                byte[] buf = await GetBytesAsync(url, MaxNotesBytes, cts.Token);
                string s = System.Text.Encoding.UTF8.GetString(buf).Trim();
                // Text that is only whitespace counts as no notes.
                return s.Length == 0 ? null : s;
            }
            catch (OperationCanceledException) when (!ct.IsCancellationRequested)
            {
                // Timeout of the local 8-second timer while the caller's token is still live.
                LogService.Debug($"更新说明下载超时：{url}");
                return null;
            }
            catch (Exception ex)
            {
                // Covers any other failure, including one caused by the caller's own cancellation.
                LogService.Debug($"更新说明下载失败（{url}）：{ex.Message}");
                return null;
            }
        }

        // ------------------------------------------------------------
        // 下载 / 校验 / 解析
        // ------------------------------------------------------------

        private static async Task<byte[]> GetBytesAsync(
            string url, int maxBytes, CancellationToken ct)
        {
            using HttpResponseMessage response = await Http.GetAsync(
                url, HttpCompletionOption.ResponseHeadersRead, ct);
            // A non-success status throws here, and the CheckAsync loop treats that as a download
            // failure.
            response.EnsureSuccessStatusCode();

            // Rejects an oversized declared length before the body is read; the check while
            // streaming still applies when the header is missing or wrong.
            if (response.Content.Headers.ContentLength is { } declared)
            {
                if (declared > maxBytes)
                    throw new InvalidDataException($"响应过大：{declared} 字节");
            }

            await using Stream stream = await response.Content.ReadAsStreamAsync(ct);
            using MemoryStream buffer = new();
            // Bytes are read in 16 KiB chunks and added to the buffer.
            byte[] chunk = new byte[16 * 1024];
            int read;
            while ((read = await stream.ReadAsync(chunk, ct)) > 0)
            {
                // Checked before each write, so exactly maxBytes is accepted. With the 262144 cap,
                // one byte more throws.
                if (buffer.Length + read > maxBytes)
                    throw new InvalidDataException("响应超过体积上限");
                buffer.Write(chunk, 0, read);
            }
            // An empty body is an error, so a zero-length manifest or signature counts as a failed
            // download.
            if (buffer.Length == 0)
                throw new InvalidDataException("响应为空");
            return buffer.ToArray();
        }

        /// <summary>
        /// The .sig is Base64 text, and surrounding whitespace or newlines are trimmed before
        /// decoding.
        /// </summary>
        private static async Task<byte[]> GetSignatureAsync(string url, CancellationToken ct)
        {
            byte[] raw = await GetBytesAsync(url, MaxSignatureBytes, ct);
            string text = System.Text.Encoding.ASCII.GetString(raw).Trim();
            if (text.Length == 0)
                throw new InvalidDataException("签名文件为空");
            // Invalid Base64 throws FormatException, which CheckAsync logs as a download failure.
            return Convert.FromBase64String(text);
        }

        /// <summary>
        /// Passes through to ServerSignature.Verify, which supplies both the result and the error
        /// text.
        /// </summary>
        private static bool VerifySignature(byte[] data, byte[] signature, out string error)
        {
            return ServerSignature.Verify(data, signature, out error);
        }

        // ------------------------------------------------------------
        // 清单解析与字段校验
        //
        // 文件列表和 remove 同样进签名保护范围：中间人改不动。
        // 但受保护 ≠ 可信任构造——服务器上任何带密钥的人都能写进异常路径，
        // 所以删除和覆盖前先校验
        //（见 IncrementalUpdate.NormalizeRelativePath）。
        // ------------------------------------------------------------

        private static UpdateManifest Parse(byte[] bytes)
        {
            using JsonDocument doc = JsonDocument.Parse(bytes);
            // Any missing or invalid required field throws InvalidDataException, so callers get a
            // complete manifest or none.
            JsonElement root = doc.RootElement;

            // Both the string "1" and the number 1 pass, because GetString returns a number's raw
            // text.
            string schema = GetString(root, "schema") ?? throw new InvalidDataException("缺少 schema");
            if (schema != SchemaSupported)
                throw new InvalidDataException($"不支持的 schema：{schema}");

            // Validated through NormalizeVersion; the stored value later has only a leading "v"
            // removed.
            string version = GetString(root, "version") ?? throw new InvalidDataException("缺少 version");
            if (!IsVersionString(version))
                throw new InvalidDataException($"version 格式非法：{version}");

            if (!root.TryGetProperty("assets", out JsonElement assets) ||
                assets.ValueKind != JsonValueKind.Object)
            {
                throw new InvalidDataException("缺少 assets");
            }
            if (!assets.TryGetProperty("x64", out JsonElement x64) ||
                x64.ValueKind != JsonValueKind.Object)
            {
                throw new InvalidDataException("缺少 assets.x64");
            }

            // Only https package URLs are accepted.
            string url = GetString(x64, "url") ?? throw new InvalidDataException("assets.x64.url 缺失");
            if (!url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("更新包必须使用 https 地址");

            // Missing, non-integer or non-positive sizes all end up at 0 and are rejected.
            long size = x64.TryGetProperty("size", out JsonElement sizeEl) && sizeEl.TryGetInt64(out long sizeVal)
                ? sizeVal : 0;
            if (size <= 0)
                throw new InvalidDataException("assets.x64.size 非法");

            // Lower-cased first, then it must be exactly 64 hex characters.
            string sha = (GetString(x64, "sha256") ?? string.Empty).ToLowerInvariant();
            if (sha.Length != 64 || !IsHex(sha))
                throw new InvalidDataException("assets.x64.sha256 非法");

            // Non-string and blank mirror entries are skipped, but a non-https one rejects the
            // whole manifest. Copies of the main URL and repeats, ignoring case, are dropped, and
            // at most 4 are kept.
            var mirrors = new List<string>();
            if (x64.TryGetProperty("mirrors", out JsonElement mirrorsEl) &&
                mirrorsEl.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement entry in mirrorsEl.EnumerateArray())
                {
                    if (entry.ValueKind != JsonValueKind.String) continue;
                    string mirror = entry.GetString() ?? string.Empty;
                    if (string.IsNullOrWhiteSpace(mirror)) continue;
                    if (!mirror.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                        throw new InvalidDataException("assets.x64.mirrors 必须使用 https 地址");
                    if (string.Equals(mirror, url, StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (!mirrors.Contains(mirror, StringComparer.OrdinalIgnoreCase))
                        mirrors.Add(mirror);
                    if (mirrors.Count >= 4)
                        break;
                }
            }

            string? filesBase = GetString(x64, "files_base");
            if (!string.IsNullOrWhiteSpace(filesBase))
            {
                if (!filesBase.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    throw new InvalidDataException("assets.x64.files_base 必须使用 https 地址");
                filesBase = filesBase.TrimEnd('/') + "/";
            }

            var files = new List<UpdateFileEntry>();
            // A files array needs files_base. Each entry must be an object with a valid relative
            // path, a positive size and a 64-character hex SHA-256, and one bad entry rejects the
            // whole manifest.
            if (x64.TryGetProperty("files", out JsonElement filesEl) &&
                filesEl.ValueKind == JsonValueKind.Array)
            {
                if (string.IsNullOrWhiteSpace(filesBase))
                    throw new InvalidDataException("assets.x64.files 缺少 files_base");
                foreach (JsonElement entry in filesEl.EnumerateArray())
                {
                    if (files.Count >= MaxManifestFiles)
                        throw new InvalidDataException("assets.x64.files 条目过多");
                    if (entry.ValueKind != JsonValueKind.Object)
                        throw new InvalidDataException("assets.x64.files 条目必须是对象");
                    string path = GetString(entry, "path")
                                ?? throw new InvalidDataException("files[].path 缺失");
                    try
                    {
                        // Used here only as a check; the original path string is what gets stored.
                        IncrementalUpdate.NormalizeRelativePath(path);
                    }
                    catch (InvalidDataException ex)
                    {
                        throw new InvalidDataException(
                            $"files[].path 非法：{ex.Message}");
                    }
                    long fileSize = entry.TryGetProperty("size", out JsonElement fsEl)
                                    && fsEl.TryGetInt64(out long fsVal) ? fsVal : 0;
                    if (fileSize <= 0)
                        throw new InvalidDataException($"files[].size 非法：{path}");
                    string fsha = (GetString(entry, "sha256") ?? string.Empty).ToLowerInvariant();
                    if (fsha.Length != 64 || !IsHex(fsha))
                        throw new InvalidDataException($"files[].sha256 非法：{path}");
                    files.Add(new UpdateFileEntry(path, fileSize, fsha));
                }
                // An empty files array is rejected, while leaving files out entirely is allowed.
                if (files.Count == 0)
                    throw new InvalidDataException("assets.x64.files 为空");
            }

            // Unlike files, an empty remove array is accepted. Every entry must be a string that
            // passes the same path check.
            var removed = new List<string>();
            if (x64.TryGetProperty("remove", out JsonElement removeEl) &&
                removeEl.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement entry in removeEl.EnumerateArray())
                {
                    if (removed.Count >= MaxManifestFiles)
                        throw new InvalidDataException("assets.x64.remove 条目过多");
                    if (entry.ValueKind != JsonValueKind.String)
                        throw new InvalidDataException("assets.x64.remove 条目必须是字符串");
                    string rp = entry.GetString() ?? string.Empty;
                    try
                    {
                        IncrementalUpdate.NormalizeRelativePath(rp);
                    }
                    catch (InvalidDataException ex)
                    {
                        throw new InvalidDataException(
                            $"assets.x64.remove 路径非法：{ex.Message}");
                    }
                    removed.Add(rp);
                }
            }

            // A missing or non-integer rollout means 100. Other values are clamped, so 0 becomes 1
            // and 150 becomes 100.
            int rollout = 100;
            if (root.TryGetProperty("rollout", out JsonElement rolloutEl) &&
                rolloutEl.TryGetInt32(out int rolloutVal))
            {
                rollout = Math.Clamp(rolloutVal, 1, 100);
            }

            // Only a JSON true sets force; the string "true" does not.
            bool forceFlag = root.TryGetProperty("force", out JsonElement forceEl) &&
                             forceEl.ValueKind == JsonValueKind.True;

            // An optional field; a value that cannot be parsed is ignored.
            DateTimeOffset? releasedAt = null;
            if (root.TryGetProperty("released_at", out JsonElement rel) &&
                rel.ValueKind == JsonValueKind.String &&
                DateTimeOffset.TryParse(rel.GetString(), out DateTimeOffset relVal))
            {
                releasedAt = relVal;
            }

            // Channel defaults to "stable", and a blank files_base is stored as null.
            return new UpdateManifest
            {
                Version = version.TrimStart('v', 'V'),
                Channel = GetString(root, "channel") ?? "stable",
                ReleasedAt = releasedAt,
                MinSupported = GetString(root, "min_supported"),
                Force = forceFlag,
                Rollout = rollout,
                NotesUrl = GetString(root, "notes_url"),
                Notes = GetString(root, "notes"),
                PackageUrl = url,
                PackageSize = size,
                Sha256 = sha,
                PackageMirrors = mirrors,
                Files = files,
                FilesBase = string.IsNullOrWhiteSpace(filesBase) ? null : filesBase,
                Removed = removed
            };
        }

        /// <summary>
        /// Strings come back as-is and numbers as raw text, for example 1.0 gives "1.0". Any other
        /// kind, or a missing property, gives null.
        /// </summary>
        private static string? GetString(JsonElement element, string name)
        {
            if (!element.TryGetProperty(name, out JsonElement value)) return null;
            return value.ValueKind switch
            {
                JsonValueKind.String => value.GetString(),
                JsonValueKind.Number => value.GetRawText(),
                _ => null
            };
        }

        /// <summary>
        /// An empty string passes, so callers check the length first.
        /// </summary>
        private static bool IsHex(string value)
        {
            foreach (char c in value)
            {
                if (!Uri.IsHexDigit(c)) return false;
            }
            return true;
        }

        /// <summary>
        /// 解析 "x.y.z[.w][-pre+meta]"。比较时忽略预发布/元数据后缀，
        /// 但仍校验前部确实是数字版本号。
        /// </summary>
        private static string? NormalizeVersion(string value)
        {
            // Prefix and suffix are dropped first: "v1.2.3-beta+5" becomes "1.2.3".
            string text = value.Trim().TrimStart('v', 'V');
            int dash = text.IndexOfAny(['-', '+']);
            if (dash >= 0) text = text[..dash];

            // 尾部非数字部分换成 .1：1.2.3.PG -> 1.2.3.1
            int end = text.Length;
            while (end > 0 && !char.IsDigit(text[end - 1])) end--;
            if (end < text.Length && end > 0 && text[end - 1] == '.') end--;
            if (end < text.Length) text = text[..end] + ".1";

            text = VersionText.CollapseExtraSegment(text);
            // The result must parse as System.Version, which takes two to four numeric parts.
            return Version.TryParse(text, out _) ? text : null;
        }

        private static bool IsVersionString(string value) => NormalizeVersion(value) is not null;

        /// <summary>
        /// Compares numerically, so "1.10.0" is newer than "1.9.5". System.Version treats missing
        /// parts as lower, so "1.2.0" counts as newer than "1.2".
        /// </summary>
        public static bool IsNewerVersion(string candidate, string current)
        {
            string? candVer = NormalizeVersion(candidate);
            // A candidate that cannot be parsed is never newer.
            if (candVer is null) return false;
            string? curVer = NormalizeVersion(current);
            // 当前版本号无从比较时一律放行
            if (curVer is null) return true;
            return Version.Parse(candVer) > Version.Parse(curVer);
        }

        /// <summary>
        /// 灰度判定：对 设备 + 版本号 做稳定哈希取模。
        /// 同一设备始终得到同一结果（不会时好时坏），但并发设备基本均匀散开。
        /// </summary>
        private static bool InRollout(string? deviceId, string version, int rollout)
        {
            // Parse limits rollout to 1–100, so 100 means every device.
            if (rollout >= 100) return true;
            // Devices without an ID are all either in or out together, depending on the 50
            // threshold.
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                // 没有设备标识时按 50% 处理
                return rollout >= 50;
            }

            // The version is part of the hash input, so a device's bucket can change from one
            // release to the next.
            byte[] raw = System.Security.Cryptography.SHA256.HashData(
                System.Text.Encoding.UTF8.GetBytes(deviceId + "|" + version));
            // The first two hash bytes, read as a UInt16 and taken mod 100, give a bucket from 0
            // to 99. With a rollout of 30, buckets 0–29 are let in.
            int bucket = BitConverter.ToUInt16(raw, 0) % 100;
            return bucket < rollout;
        }
    }
}
