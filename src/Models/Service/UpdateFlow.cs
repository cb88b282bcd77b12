using RalmeMex.Models.Config;

namespace RalmeMex.Models.Service;

/// <summary>
/// 关于页「检查更新」：查签名清单，有新版本时交给更新框；本机版本比服务器新时提供云端回退。
/// 启动时不自动检查（AppFeatures.EnableAutoUpdate）。
/// </summary>
public static class UpdateFlow
{
    public static async Task<UpdateCheckResult> CheckAsync(
        AppSettings settings,
        Func<AppUpdateInfo, AppUpdateService, Task> showDialog,
        Action<string> report,
        CancellationToken ct = default)
    {
        UpdateCheckResult result = await UpdateManifestService.CheckAsync(
            AppVersion.Current, LicenseService.DeviceId, settings.BetaApproved, ct);

        if (result.Status is UpdateCheckStatus.UpdateAvailable or UpdateCheckStatus.UpdateForced &&
            result.Manifest is { } manifest)
        {
            report(result.Message);
            AppUpdateInfo? info = await UpdateManifestService.ToAppUpdateInfoAsync(manifest, ct);
            if (info is null)
                return new UpdateCheckResult
                {
                    Status = UpdateCheckStatus.ManifestInvalid,
                    Message = "更新包地址无效。",
                    Manifest = manifest
                };
            await showDialog(info, new AppUpdateService());
            return result;
        }

        if (result is { Status: UpdateCheckStatus.NoUpdate, Manifest: { } server } &&
            UpdateManifestService.IsNewerVersion(AppVersion.Current, server.Version))
        {
            CloudRollbackInfo? rollback = await CloudRollbackService.CheckAsync(ct);
            if (rollback is not null)
            {
                string message = $"本机版本 {rollback.LocalVersion} 高于服务器版本 {rollback.ServerVersion}，可回退到服务器版本。";
                report(message);
                await showDialog(rollback.Update, new AppUpdateService());
                return new UpdateCheckResult { Status = UpdateCheckStatus.NoUpdate, Message = message, Manifest = server };
            }
        }
        return result;
    }
}
