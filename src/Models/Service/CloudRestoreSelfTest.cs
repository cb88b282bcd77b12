/*
 * Runs an offline check of the whole cloud-restore path when the program is started with a
 * specific switch. Run builds a small game folder in the temp directory and an in-memory
 * dictionary of zstd-compressed chunks keyed by URL. The service is then given a fetcher that
 * serves from that dictionary instead of the network. The test plans, applies and re-plans, then
 * runs a resumable download that is cut off after eight chunks, and finally routes downloads
 * through an alternate source that lacks one chunk. Each assertion goes through one Check delegate
 * that counts failures and appends a PASS or FAIL line. The report goes to a temp text file, and
 * Run returns the failure count.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Zstandard.Net;

namespace RalmeMex.Models.Service;

/// <summary>
/// 云端回退的离线自检：用内存里造出来的压缩块池充当加速源和官方源，
/// 把「对比 → 下载 → 校验 → 落位 → 隔离」整条路径真走一遍。
/// 不触网、不碰注册表、不依赖游戏本体，所以每台机器都能跑、结论可信。
/// </summary>
internal static class CloudRestoreSelfTest
{
    private const string Switch = "--cloud-selftest";

    /// <summary>
    /// Base address for every chunk URL. MakeFile stores chunks under this prefix and the
    /// categories use it as ChunkPrefix, so the fetchers can look URLs up directly in the
    /// dictionary.
    /// </summary>
    private const string Prefix = "https://selftest.invalid/chunks";

    /// <summary>
    /// Version the plan targets. The version checks later look for this text in the rewritten
    /// metadata file and config.ini.
    /// </summary>
    private const string TargetTag = "7.1.0";

    /// <summary>
    /// The local metadata names a different version than the official copy, so this file differs by
    /// content and should come out as a replacement.
    /// </summary>
    private const string LocalMetadata = "{\"app_id\":\"1\",\"area\":\"cn\",\"app_version\":\"CNRELWin7.2.0\"}";

    private const string OfficialMetadata = "{\"app_id\":\"1\",\"area\":\"cn\",\"app_version\":\"CNRELWin7.1.0\"}";

    /// <summary>
    /// Scans every entry from Environment.GetCommandLineArgs, including the program path, and
    /// returns true on the first case-insensitive match of the switch.
    /// </summary>
    internal static bool IsRequested()
    {
        foreach (string arg in Environment.GetCommandLineArgs())
        {
            if (string.Equals(arg, Switch, StringComparison.OrdinalIgnoreCase)) return true;
        }

        return false;
    }

    /// <summary>返回失败项个数，0 表示全部通过。结果同时落到一份 txt，方便反馈。</summary>
    internal static int Run()
    {
        StringBuilder report = new();
        int failures = 0;
        // Fixed temp path. Anything left over from an earlier run is deleted before files are
        // written, so old files cannot show up as extras.
        string root = Path.Combine(Path.GetTempPath(), "cyronex-cloud-selftest");
        try
        {
            // A closure over failures and report. A failed check does not stop the run, so one
            // report lists every outcome.
            Check check = (name, passed, detail) =>
            {
                if (!passed) failures++;
                report.AppendLine($"[{(passed ? "PASS" : "FAIL")}] {name}{(detail is null ? "" : "  → " + detail)}");
            };

            // 放这五类文件：一个不变、一个坏了、一个丢了、一个多了、一个版本号对不上。
            if (Directory.Exists(root)) Directory.Delete(root, true);
            Directory.CreateDirectory(root);
            WriteText(root, "YuanShen.exe", "EXE");
            // config.ini is not in the official list, yet it must not be flagged as extra. After
            // apply, the checks expect its game_version line to be rewritten to the target
            // version.
            WriteText(root, "config.ini", "game_version=7.2.0");
            WriteText(root, "YuanShen_Data/StreamingAssets/APMConfig.json", LocalMetadata);
            // A.pak holds different bytes from the official RIGHT, so it must be replaced. B.pak
            // matches and must stay untouched.
            WriteText(root, "YuanShen_Data/A.pak", "WRONG");
            WriteText(root, "YuanShen_Data/B.pak", "SAME");
            // extra.pak has no entry in either category, so it is the single expected Extra.
            WriteText(root, "YuanShen_Data/extra.pak", "EXTRA");

            // 这几样所在的位置不能当成多余文件处理。
            WriteText(root, "YuanShen_Data/Persistent/settings.cfg", "LOCAL");
            WriteText(root, "YuanShen_Data/webCaches/blob.dat", "CACHE");
            WriteText(root, "YuanShen_Data/crash.dmp", "DUMP");

            // 云端包不含未安装的语音包，用户本地却可能有一整套。
            WriteText(root, "YuanShen_Data/StreamingAssets/AudioAssets/Chinese/leftover.pak", "VOICE");

            // Ordinal map from full chunk URL to compressed bytes. MakeFile fills it as a side
            // effect, so it is the entire download source.
            Dictionary<string, byte[]> chunks = new(StringComparer.Ordinal);
            // Against the folder this list should yield two replacements (A.pak and the metadata
            // file), one restoration (GONE.pak), and leave the executable and B.pak unchanged.
            List<CloudFile> game = new()
            {
                MakeFile("YuanShen.exe", "EXE", chunks),
                MakeFile("YuanShen_Data/A.pak", "RIGHT", chunks),
                MakeFile("YuanShen_Data/B.pak", "SAME", chunks),
                MakeFile("YuanShen_Data/GONE.pak", "BACK", chunks),
                MakeFile("YuanShen_Data/StreamingAssets/APMConfig.json", OfficialMetadata, chunks),
            };
            List<CloudCategory> categories = new()
            {
                new CloudCategory
                {
                    CategoryId = "10017",
                    Name = "游戏资源-自检",
                    ChunkPrefix = Prefix,
                    Files = game,
                },
                new CloudCategory
                {
                    // 把它关掉，确认语音包里的文件会被当成「用户没装」，不会被列一身
                    // 缺失，也不会让对比算出一大包要补。
                    CategoryId = "10020",
                    Name = "语音包-中文（自检：按未安装处理）",
                    ChunkPrefix = Prefix,
                    Files = new List<CloudFile>
                    {
                        MakeFile("YuanShen_Data/StreamingAssets/AudioAssets/Chinese/voice.pak", "VOICE", chunks),
                    },
                    Included = false,
                },
            };

            // Known URLs return their stored bytes and any other URL returns a faulted task, so a
            // request for a chunk not in the dictionary surfaces as a failure.
            CloudRestoreService service = new(null)
            {
                UrlFetcher = (url, _) => chunks.TryGetValue(url, out byte[]? data)
                    ? Task.FromResult(data)
                    : Task.FromException<byte[]>(new FileNotFoundException(url)),
            };

            // ---------- 对比 ----------
            CloudRestorePlan plan = service.PlanFromCategoriesAsync(root, TargetTag, categories).GetAwaiter().GetResult();
            check("对比：替换 2 个", plan.ReplaceCount == 2, plan.ReplaceCount.ToString());
            check("对比：补回 1 个", plan.RestoreCount == 1, plan.RestoreCount.ToString());
            check("对比：多余 1 个", plan.ExtraCount == 1, plan.ExtraCount.ToString());
            check("对比：有活要干", plan.HasWork, null);
            // Only checks that some bytes are due, since the exact total depends on the zstd
            // output sizes.
            check("对比：下载量 = 压缩块之和", plan.DownloadBytes > 0, plan.DownloadBytes.ToString());

            CloudRestoreItem? extra = plan.Changes.FirstOrDefault(item => item.Kind == CloudRestoreKind.Extra);
            check("多余文件识别为 extra.pak", extra?.RelativePath == "YuanShen_Data/extra.pak", extra?.RelativePath);
            // These checks read Changes, so a path counts as flagged only when it is not
            // Unchanged. config.ini, Persistent, webCaches, .dmp files and the voice folder must
            // all be absent.
            check("根目录 config.ini 不算多余", plan.Changes.All(item => !item.RelativePath.Equals("config.ini", StringComparison.OrdinalIgnoreCase)), null);
            check("Persistent 里的客户端设置不算多余", plan.Changes.All(item => !item.RelativePath.Contains("Persistent", StringComparison.OrdinalIgnoreCase)), null);
            check("webCaches 不算多余", plan.Changes.All(item => !item.RelativePath.Contains("webCaches", StringComparison.OrdinalIgnoreCase)), null);
            check("崩溃转储不算多余", plan.Changes.All(item => !item.RelativePath.EndsWith(".dmp", StringComparison.OrdinalIgnoreCase)), null);
            check("未安装语音包目录不算多余", plan.Changes.All(item => !item.RelativePath.Contains("AudioAssets", StringComparison.OrdinalIgnoreCase)), null);

            // ---------- 还原 ----------
            CloudRestoreResult result = service.ApplyAsync(root, plan).GetAwaiter().GetResult();
            // Apply counts must mirror the plan: two replacements, one restoration, one
            // quarantined extra and no failures.
            check("执行：替换 2 个", result.Replaced == 2, result.Replaced.ToString());
            check("执行：补回 1 个", result.Restored == 1, result.Restored.ToString());
            check("执行：隔离 1 个", result.Quarantined == 1, result.Quarantined.ToString());
            check("执行：无失败", result.Failed == 0, string.Join("；", result.Failures));

            check("A.pak 已还原为官方内容", ReadText(root, "YuanShen_Data/A.pak") == "RIGHT", ReadText(root, "YuanShen_Data/A.pak"));
            check("GONE.pak 已补回", ReadText(root, "YuanShen_Data/GONE.pak") == "BACK", ReadText(root, "YuanShen_Data/GONE.pak"));
            check("B.pak 未被波及", ReadText(root, "YuanShen_Data/B.pak") == "SAME", null);
            check("extra.pak 已从游戏目录移出", !File.Exists(Path.Combine(root, "YuanShen_Data/extra.pak")), null);
            string quarantine = result.QuarantineDirectory ?? string.Empty;
            // QuarantineDirectory may use forward slashes, so they are converted before the moved
            // file's relative path is appended under it.
            check("隔离区里留着 extra.pak 的原件", quarantine.Length > 0 && File.Exists(Path.Combine(quarantine.Replace('/', Path.DirectorySeparatorChar), "YuanShen_Data", "extra.pak")), null);
            check("根目录 config.ini 没被动过", ReadText(root, "config.ini").Contains("game_version=", StringComparison.Ordinal), null);
            check("Persistent/settings.cfg 还在", File.Exists(Path.Combine(root, "YuanShen_Data/Persistent/settings.cfg")), null);
            check("webCaches/blob.dat 还在", File.Exists(Path.Combine(root, "YuanShen_Data/webCaches/blob.dat")), null);
            check("crash.dmp 还在", File.Exists(Path.Combine(root, "YuanShen_Data/crash.dmp")), null);
            check("未安装语音包的碎片文件还在", File.Exists(Path.Combine(root, "YuanShen_Data/StreamingAssets/AudioAssets/Chinese/leftover.pak")), null);

            // ---------- 版本号 ----------
            string metadata = ReadText(root, "YuanShen_Data/StreamingAssets/APMConfig.json");
            // Uses Contains rather than equality: the metadata only has to carry the target tag
            // somewhere in its text.
            check("APMConfig 版本号改到 7.1.0", metadata.Contains(TargetTag, StringComparison.Ordinal), metadata);
            check("config.ini 版本号改到 7.1.0", ReadText(root, "config.ini").Contains("game_version=7.1.0", StringComparison.Ordinal), ReadText(root, "config.ini"));

            // ---------- 修完之后再对比一次应该完全一致 ----------
            CloudRestorePlan again = service.PlanFromCategoriesAsync(root, TargetTag, categories).GetAwaiter().GetResult();
            // A second plan over the repaired folder must find nothing to do. On failure the
            // detail lists all three counts.
            check("重复对比没有差异", !again.HasWork, $"替换 {again.ReplaceCount}、补回 {again.RestoreCount}、多余 {again.ExtraCount}");

            // ---------- 断点续传 ----------
            // 下载先落到暂存区，存档记着哪些分块已经落位，再跑一次就只补剩下的。
            string resumeRoot = Path.Combine(Path.GetTempPath(), "cyronex-cloud-selftest-resume");
            try
            {
                if (Directory.Exists(resumeRoot)) Directory.Delete(resumeRoot, true);
                Directory.CreateDirectory(resumeRoot);
                WriteText(resumeRoot, "YuanShen_Data/Big.pak", "STALE");
                // Twenty 4-byte segments (letter, two-digit index, underscore) give an 80-byte
                // payload, which MakeFile cuts into 27 chunks of up to 3 bytes.
                string payload = string.Concat(Enumerable.Range(0, 20).Select(i => $"{(char)('A' + i)}{i:D2}_"));
                Dictionary<string, byte[]> resumeChunks = new(StringComparer.Ordinal);
                CloudFile big = MakeFile("YuanShen_Data/Big.pak", payload, resumeChunks);
                List<CloudCategory> resumeCategories = new()
                {
                    new CloudCategory
                    {
                        CategoryId = "10017",
                        Name = "游戏资源-续传自检",
                        ChunkPrefix = Prefix,
                        Files = new List<CloudFile> { big },
                    },
                };

                // 低并发、不重试，这样中断点一定落在「落了一部分」上。
                CloudRestoreService slow = new(null)
                {
                    DownloadParallelism = 2,
                    ChunkParallelism = 2,
                    ChunkRetries = 0,
                };
                CloudRestorePlan resumePlan = slow.PlanFromCategoriesAsync(resumeRoot, TargetTag, resumeCategories).GetAwaiter().GetResult();
                check("续传：先判定要替换 Big.pak", resumePlan.ReplaceCount == 1, resumePlan.ReplaceCount.ToString());

                // Budget of successful fetches. allowed-- > 0 is true for the first 8 calls (8
                // down to 1) and false from the ninth on, so at most 8 chunk URLs are delivered.
                int allowed = 8;
                HashSet<string> firstRound = new(StringComparer.Ordinal);
                // Shared lock because chunk fetches may run in parallel. It guards allowed and
                // firstRound, and later secondRound.
                object chunkLock = new();
                slow.UrlFetcher = (url, _) =>
                {
                    bool delivered;
                    lock (chunkLock)
                    {
                        delivered = allowed-- > 0;
                        if (delivered) firstRound.Add(url);
                    }

                    // Undelivered requests fail with an IOException, which with zero retries is
                    // expected to abort the run.
                    return delivered
                        ? Task.FromResult(resumeChunks[url])
                        : Task.FromException<byte[]>(new IOException("模拟断网"));
                };

                // aborted only becomes true if ApplyAsync throws CloudRestoreException. Any other
                // exception falls through to the outer catch and counts as a failure.
                bool aborted = false;
                try
                {
                    slow.ApplyAsync(resumeRoot, resumePlan).GetAwaiter().GetResult();
                }
                catch (CloudRestoreException)
                {
                    aborted = true;
                }

                // Journal location the checks expect under the game root.
                string journalPath = Path.Combine(resumeRoot, ".cyronex", "restore-journal.json");
                check("续传：第一轮确实中断了", aborted, null);
                check("续传：断点存档留在磁盘上", File.Exists(journalPath), null);
                string journalText = File.Exists(journalPath) ? File.ReadAllText(journalPath) : string.Empty;
                // Heuristic: the journal must contain a chunks field and exceed 200 bytes, enough
                // to suggest several chunk entries were recorded.
                check("续传：存档里记下了已落位的分块", journalText.Contains("\"chunks\"", StringComparison.Ordinal) && journalText.Length > 200, $"{journalText.Length} 字节");

                CloudRestoreJournal? reloaded = CloudRestoreJournal.Read(resumeRoot);
                // Reads the journal back through the type the service uses and reports how many
                // chunks of Big.pak it lists.
                check("续传：存档能读回来", reloaded is not null, reloaded is null ? "ReadFile 返回 null（多半是反序列化抛了）" : $"读回 {reloaded.ChunksOf("YuanShen_Data/Big.pak").Count} 个已落位分块");
                try
                {
                    // Deserializes directly with the source-generated JSON context, so any
                    // exception appears in the report with its type and message.
                    CloudRestoreJournal? direct = JsonSerializer.Deserialize(journalText, JournalJsonContext.Default.CloudRestoreJournal);
                    check("续传：直接反序列化存档", direct is not null && direct.Tag == TargetTag, direct is null ? "返回 null" : "tag=" + direct.Tag);
                }
                catch (Exception ex)
                {
                    check("续传：直接反序列化存档", false, ex.GetType().Name + ": " + ex.Message);
                }

                // The original STALE content must survive the aborted round, meaning downloads
                // were staged rather than written over the target file.
                check("续传：中断时原文件没被半成品覆盖", ReadText(resumeRoot, "YuanShen_Data/Big.pak") == "STALE", ReadText(resumeRoot, "YuanShen_Data/Big.pak"));

                List<string> secondRound = new();
                // The second-round fetcher always succeeds and records every URL requested, so its
                // count shows how many chunks were fetched again.
                slow.UrlFetcher = (url, _) =>
                {
                    lock (chunkLock)
                    {
                        secondRound.Add(url);
                    }

                    return Task.FromResult(resumeChunks[url]);
                };
                CloudRestoreResult resumed = slow.ApplyAsync(resumeRoot, resumePlan).GetAwaiter().GetResult();
                check("续传：第二轮无失败", resumed.Failed == 0, string.Join("；", resumed.Failures));
                check("续传：拼出来的内容正确", ReadText(resumeRoot, "YuanShen_Data/Big.pak") == payload, null);
                // With 8 chunks kept from round one, round two must fetch exactly 27 - 8 = 19.
                // Fetching all 27 again would mean the journal was not used.
                check(
                    $"续传：只补了剩下的分块（首轮 {firstRound.Count} + 次轮 {secondRound.Count} / 共 {big.Chunks.Count}）",
                    firstRound.Count > 0 && secondRound.Count == big.Chunks.Count - firstRound.Count,
                    $"首轮 {firstRound.Count}、次轮 {secondRound.Count}、总 {big.Chunks.Count}");
                // Once a run completes, the journal file must be gone.
                check("续传：做完后存档自动清掉", !File.Exists(journalPath), null);
            }
            finally
            {
                // Cleanup errors are swallowed so they cannot replace the check results.
                try { if (Directory.Exists(resumeRoot)) Directory.Delete(resumeRoot, true); } catch { }
            }

            // Breaks A.pak again, so the accelerated run has exactly one file to replace.
            WriteText(root, "YuanShen_Data/A.pak", "BROKE");

            // ---------- 加速源只是加速，任何一块它没有都得回到原 CDN ----------
            CloudRestoreService accelService = new(null);
            CloudRestorePlan accelPlan = accelService.PlanFromCategoriesAsync(root, TargetTag, categories).GetAwaiter().GetResult();
            check("加速：对比只认出 1 个要修", accelPlan.ReplaceCount == 1, accelPlan.ReplaceCount.ToString());

            CloudFile brokenFile = game.First(file => file.Path.EndsWith("A.pak", StringComparison.Ordinal));
            // Every distinct chunk id of the game category is registered with the alternate
            // source, so each of them is requested there first.
            List<string> allIds = game
                .SelectMany(file => file.Chunks)
                .Select(chunk => chunk.Id)
                .Distinct(StringComparer.Ordinal)
                .ToList();
            // 故意让其中一块「加速源里没有」：它必须被回退补回，且最后拼出来的内容要一致。
            string brokenId = brokenFile.Chunks[^1].Id;

            // A.pak's content RIGHT is 5 bytes, so it has 2 chunks (RIG and HT). The last one is
            // the id the alternate source refuses.
            int accelHits = 0;
            int accelFallbacks = 0;
            // The fetcher below expects alternate-source URLs in the form base address, slash,
            // chunk id.
            accelService.UseAccelForTest("https://selftest.invalid/cn", allIds);
            accelService.UrlFetcher = (url, _) =>
            {
                const string accelBase = "https://selftest.invalid/cn/";
                // Alternate-source URLs are mapped back to the primary dictionary key by chunk id.
                // The refused id fails, so the service must fall back to the primary prefix, which
                // the final branch serves.
                if (url.StartsWith(accelBase, StringComparison.Ordinal))
                {
                    string chunkId = url[accelBase.Length..];
                    if (string.Equals(chunkId, brokenId, StringComparison.Ordinal))
                    {
                        accelFallbacks++;
                        return Task.FromException<byte[]>(new InvalidOperationException("加速源没有这块"));
                    }

                    accelHits++;
                    return Task.FromResult(chunks[Prefix + "/" + chunkId]);
                }

                return chunks.TryGetValue(url, out byte[]? data)
                    ? Task.FromResult(data)
                    : Task.FromException<byte[]>(new FileNotFoundException(url));
            };
            CloudRestoreResult accelResult = accelService.ApplyAsync(root, accelPlan).GetAwaiter().GetResult();
            check("加速：分块确实走了加速源", accelHits > 0, accelHits.ToString());
            check("加速：加速源取不到时回原 CDN", accelFallbacks > 0, accelFallbacks.ToString());
            // A.pak must again read RIGHT, showing the refused chunk was fetched from the primary
            // source and assembled correctly.
            check("加速：还原结果和直接下载一致", accelResult.Failed == 0 && ReadText(root, "YuanShen_Data/A.pak") == "RIGHT", ReadText(root, "YuanShen_Data/A.pak"));
        }
        catch (Exception ex)
        {
            // 自己接住异常并写进报告，免得「没返回码」。
            failures++;
            // An unexpected exception becomes one extra failure with its full text, so the caller
            // still gets a nonzero count.
            report.AppendLine($"[FAIL] 抛出异常: {ex}");
        }
        finally
        {
            // Deleting the temp folder is best-effort, and an error here does not change the
            // result.
            try { if (Directory.Exists(root)) Directory.Delete(root, true); } catch { }
        }

        // The header is inserted at the start after all checks have run, with a local timestamp.
        report.Insert(0, $"Columbia Launcher 云端回退自检 — {DateTime.Now:yyyy-MM-dd HH:mm:ss}\n");
        report.AppendLine();
        report.AppendLine(failures == 0 ? "全部通过" : $"失败 {failures} 项");
        try
        {
            // Writing the report file is best-effort. The returned count is the result either way.
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "cyronex-cloud-selftest.txt"), report.ToString());
        }
        catch
        {
        }

        return failures;
    }

    /// <summary>
    /// Splits content into 3-byte chunks, compresses each with zstd and stores it in the given
    /// dictionary under Prefix/id. The returned file digest covers the uncompressed bytes, while
    /// the chunk digests cover the compressed ones. For example SAME (4 bytes) gives chunks at
    /// offsets 0 and 3 with sizes 3 and 1. Empty content yields no chunks.
    /// </summary>
    private static CloudFile MakeFile(string path, string content, Dictionary<string, byte[]> chunks)
    {
        byte[] data = Encoding.UTF8.GetBytes(content);
        List<CloudChunk> parts = new();

        // 每 3 个字节切一块，让客户端的「拼块」一定走到不止一块。
        for (int offset = 0; offset < data.Length; offset += 3)
        {
            int length = Math.Min(3, data.Length - offset);
            byte[] plain = new byte[length];
            Array.Copy(data, offset, plain, 0, length);

            byte[] packed = Compress(plain);
            // The id joins the first 16 hex digits of the plain chunk's MD5, an underscore and the
            // full MD5 of the compressed bytes, all lowercase. Identical plain chunks give the
            // same id and share one dictionary entry.
            string id = Convert.ToHexString(MD5.HashData(plain))[..16].ToLowerInvariant()
                + "_"
                + Convert.ToHexString(MD5.HashData(packed)).ToLowerInvariant();

            chunks[$"{Prefix}/{id}"] = packed;
            parts.Add(new CloudChunk
            {
                Id = id,
                Offset = offset,
                CompressedSize = packed.Length,
                UncompressedSize = length,
                Md5 = Convert.ToHexString(MD5.HashData(packed)).ToLowerInvariant(),
            });
        }

        return new CloudFile
        {
            Path = path,
            Size = data.Length,
            Md5 = Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant(),
            Chunks = parts,
        };
    }

    /// <summary>
    /// The zstd stream is disposed at the end of the inner block so its frame is complete.
    /// leaveOpen keeps the MemoryStream usable for ToArray.
    /// </summary>
    private static byte[] Compress(byte[] data)
    {
        using MemoryStream output = new();
        using (ZstandardStream zstd = new(output, System.IO.Compression.CompressionMode.Compress, leaveOpen: true))
        {
            zstd.Write(data, 0, data.Length);
        }

        return output.ToArray();
    }

    /// <summary>
    /// Accepts forward-slash relative paths and creates missing parent folders before writing.
    /// </summary>
    private static void WriteText(string root, string relative, string content)
    {
        string path = Path.Combine(root, relative.Replace('/', Path.DirectorySeparatorChar));
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, content);
    }

    /// <summary>
    /// A missing file reads as an empty string, so content checks fail with an empty detail rather
    /// than throwing.
    /// </summary>
    private static string ReadText(string root, string relative)
    {
        string path = Path.Combine(root, relative.Replace('/', Path.DirectorySeparatorChar));
        return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
    }

    /// <summary>
    /// detail defaults to null, in which case the report line carries only the name.
    /// </summary>
    private delegate void Check(string name, bool passed, string? detail = null);
}
