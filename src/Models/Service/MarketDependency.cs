namespace RalmeMex.Models.Service;

/// <summary>MOD 和部分插件的前置依赖：3DMigoto 加载器。</summary>
public static class MarketDependency
{
    /// <summary>游戏目录里加载器已就位。</summary>
    public static bool AllReady(string root) => MarketInstaller.IsLoaderInstalled(root);
}
