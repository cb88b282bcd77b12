namespace RalmeMex.Models.Service;

public static partial class GameLauncherService
{
    /// <summary>
    /// 工作目录里还有补丁备份，说明游戏文件已不是原版：先在「游戏更新与回退」还原，再启动。
    /// </summary>
    static partial void ThrowIfUpdatePending(string gameRoot)
    {
        if (LdiffRollbackService.CanRollback(gameRoot))
            throw new LdiffPendingUpdateException(gameRoot);
    }
}
