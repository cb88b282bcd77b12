namespace RalmeMex.Models.Service;

// 香蕉网 Mod 浏览用到的数据类型：由 GameBananaService 从 API 解析，面板直接显示。

/// <summary>面板的分类；Installed 只读本地安装档案。</summary>
public enum GbCategory
{
    Characters,
    Weapons,
    Ui,
    Installed
}

/// <summary>列表排序；Updated 是 LatestModified 的别名（排序框的标签用它）。</summary>
public enum GbSort
{
    Popular,
    Newest,
    LatestModified,
    MostLiked,
    Updated = LatestModified
}

/// <summary>一页结果：条目、站点报告的总数、站点是否说已经全部给出。</summary>
public sealed record GbPage(IReadOnlyList<GbMod> Items, int Total, bool IsComplete);

public sealed class GbMod
{
    public long Id { get; init; }
    public string Name { get; init; } = string.Empty;
    public string ProfileUrl { get; init; } = string.Empty;
    public string AuthorName { get; init; } = string.Empty;
    public string AuthorUrl { get; init; } = string.Empty;
    public string RootCategory { get; init; } = string.Empty;
    public string SubCategory { get; init; } = string.Empty;
    public string PreviewUrl { get; init; } = string.Empty;
    public bool Adult { get; init; }
    public IReadOnlyList<string> Screenshots { get; init; } = [];
    public int Likes { get; init; }
    public int Views { get; init; }
    /// <summary>Unix 秒。</summary>
    public long DateModified { get; init; }
}

public sealed class GbFile
{
    public long Id { get; init; }
    public string FileName { get; init; } = string.Empty;
    public long Size { get; init; }
    public string DownloadUrl { get; init; } = string.Empty;
    public string Md5 { get; init; } = string.Empty;
    public string Description { get; init; } = string.Empty;
    /// <summary>Unix 秒。</summary>
    public long DateAdded { get; init; }
    public int Downloads { get; init; }
    /// <summary>香蕉网安全扫描结果，空表示没有扫描结果。</summary>
    public string AvResult { get; init; } = string.Empty;
    public bool IsClean => string.Equals(AvResult, "clean", StringComparison.OrdinalIgnoreCase);
    public string SizeLabel => GameBananaService.FormatSize(Size);
}

public sealed record GbCredit(string Group, string Role, string Name, string Url);

public sealed class GbModDetail
{
    public GbMod Mod { get; init; } = new();
    public string Text { get; init; } = string.Empty;
    public IReadOnlyList<GbFile> Files { get; init; } = [];
    public IReadOnlyList<GbCredit> Credits { get; init; } = [];
    public IReadOnlyList<string> LicenseYes { get; init; } = [];
    public IReadOnlyList<string> LicenseAsk { get; init; } = [];
    public IReadOnlyList<string> LicenseNo { get; init; } = [];
    public int Downloads { get; init; }
}

/// <summary>本地安装档案（installed/&lt;ModId&gt;.json）。</summary>
public sealed class GbInstalledInfo
{
    public long ModId { get; set; }
    public string Name { get; set; } = string.Empty;
    public string AuthorName { get; set; } = string.Empty;
    public string AuthorUrl { get; set; } = string.Empty;
    public string ProfileUrl { get; set; } = string.Empty;
    public string PreviewUrl { get; set; } = string.Empty;
    public string RootCategory { get; set; } = string.Empty;
    public string SubCategory { get; set; } = string.Empty;
    public bool Adult { get; set; }
    public long FileId { get; set; }
    public string FileName { get; set; } = string.Empty;
    public string InstalledAt { get; set; } = string.Empty;
}
