/*
 * Defines the data that diagnostics pass around. Each DiagnosticItem carries a group, a level and
 * display text, plus optional fix data: a label, a free payload and a page to navigate to. A fix
 * attempt reports back through DiagnosticFixResult, which also says whether the launcher must
 * restart.
 */
namespace RalmeMex.Models.Service;

public enum DiagnosticLevel { Pass, Warn, Fail, Info }

/// <summary>
/// 诊断分组。按「问的是哪一类问题」划分，而不是按底层模块划分——
/// 用户排查时想的是「这地方装没装好 / 连得上吗 / 登录了没」，不是「哪段代码」。
/// </summary>
public enum DiagnosticGroup
{
    Environment = 0,
    Network = 1,
    Account = 2,
    Files = 3,
    Security = 4,
    Runtime = 5,
}

/// <summary>单条诊断。</summary>
public sealed class DiagnosticItem
{
    public string Id { get; set; } = string.Empty;
    public DiagnosticGroup Group { get; set; }
    public string Title { get; set; } = string.Empty;
    public DiagnosticLevel Level { get; set; }
    public string Detail { get; set; } = string.Empty;

    public string? FixLabel { get; set; }
    public string? Tip { get; set; }

    /// <summary>修复时用到的自由载荷（路径、URL 等）。</summary>
    public string? Payload { get; set; }

    /// <summary>不自动改文件，而是跳到对应页让用户选（例如「没登录」）。</summary>
    public string? NavigateTo { get; set; }

    /// <summary>
    /// An item counts as fixable only when FixLabel is non-null and non-empty. A Payload or
    /// NavigateTo on its own does not make it fixable.
    /// </summary>
    public bool CanFix => !string.IsNullOrEmpty(FixLabel);
}

public sealed class DiagnosticFixResult
{
    public bool Success { get; init; }
    public string Message { get; init; } = string.Empty;

    /// <summary>修完之后要不要重启启动器（环境变量一类全新启动进程才读得到的改动）。</summary>
    public bool NeedsRestart { get; init; }

    public static DiagnosticFixResult Ok(string message, bool restart = false)
        => new() { Success = true, Message = message, NeedsRestart = restart };

    /// <summary>
    /// A failed result always leaves NeedsRestart false.
    /// </summary>
    public static DiagnosticFixResult Fail(string message)
        => new() { Success = false, Message = message };
}
