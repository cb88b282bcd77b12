/*
 * Separates a task achievement's fixed definition from the ready-made text and numbers that one
 * bound row displays.
 */
namespace RalmeMex.Models.Service;

/// <summary>
/// 启动器任务成就的静态定义。
/// </summary>
public sealed class AchievementDefinition
{
    public string Id { get; init; } = string.Empty;

    /// <summary>
    /// 状态文件里的稳定键。
    /// </summary>
    public string Key { get; init; } = string.Empty;

    public string Title { get; init; } = string.Empty;

    public string Description { get; init; } = string.Empty;

    /// <summary>
    /// Progress goal, defaulting to 1 when an initializer leaves it out.
    /// </summary>
    public int Target { get; init; } = 1;

    public string Icon { get; init; } = "\uE8BD";
}

/// <summary>
/// 可以直接绑定到界面的成就行。
/// </summary>
public sealed class AchievementView
{
    public string Title { get; init; } = string.Empty;

    public string Description { get; init; } = string.Empty;

    public string Icon { get; init; } = "\uE8BD";

    public string ProgressText { get; init; } = string.Empty;

    public string StateText { get; init; } = string.Empty;

    public double ProgressValue { get; init; }

    /// <summary>
    /// Defaults to fully opaque when the builder of the view does not set it.
    /// </summary>
    public double CardOpacity { get; init; } = 1;
}
