/*
 * Offers a rollback only when the running app version parses as newer than the server manifest's
 * version, returning both versions with the server's update info, or null otherwise.
 */
namespace RalmeMex.Models.Service;

public sealed record CloudRollbackInfo(string LocalVersion, string ServerVersion, AppUpdateInfo Update);

public static class CloudRollbackService
{
    public static async Task<CloudRollbackInfo?> CheckAsync(CancellationToken ct = default)
    {
        try
        {
            var checkResult = await UpdateManifestService.CheckAsync(RalmeMex.Models.Config.AppVersion.Current, LicenseService.DeviceId, ct);
            var manifest = checkResult.Manifest;
            if (manifest is null)
                return null;

            if (!Version.TryParse(RalmeMex.Models.Config.AppVersion.Current, out var localVersion) ||
                !Version.TryParse(manifest.Version, out var serverVersion))
                return null;

            // Equal or older local versions need no rollback: local 1.3.1 against server 1.3.0
            // continues, while 1.3.0 against 1.3.0 returns null.
            if (localVersion <= serverVersion)
                return null;

            var update = await UpdateManifestService.ToAppUpdateInfoAsync(manifest, ct);
            if (update is null)
                return null;

            LogService.Info($"检测到本地版本 {RalmeMex.Models.Config.AppVersion.Current} 高于服务器 {manifest.Version}，显示云端回退入口");
            return new CloudRollbackInfo(RalmeMex.Models.Config.AppVersion.Current, manifest.Version, update);
        }
        catch (Exception ex)
        {
            // Any failure, cancellation included, is logged at debug level and reported as no
            // rollback instead of being thrown.
            LogService.Debug("云端回退检测失败：" + ex.Message);
            return null;
        }
    }
}
