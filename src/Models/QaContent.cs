/*
 * Holds the fixed question-and-answer content for the help page and filters it by keyword. QaItem
 * pairs a question with its answer and tests a keyword against both. QaGroup bundles items under a
 * title, an optional hint and a starting expanded state, and exposes a count label and hint
 * visibility for XAML binding. QaContent builds all groups once into a static array. Filter either
 * hands that array back as is or builds new, expanded groups that hold only the hits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI.Xaml;

namespace RalmeMex.Models;

/// <summary>
/// 问答页的一条内容。
/// </summary>
public sealed class QaItem
{
    public QaItem(string question, string answer)
    {
        Question = question;
        Answer = answer;
    }

    public string Question { get; }

    public string Answer { get; }

    /// <summary>
    /// 搜索时比对的正文。
    /// </summary>
    public bool Matches(string keyword)
    {
        // Matches when the keyword appears anywhere in the question or the answer, ignoring case,
        // so "pc" hits text containing "PC".
        return Question.Contains(keyword, StringComparison.OrdinalIgnoreCase)
               || Answer.Contains(keyword, StringComparison.OrdinalIgnoreCase);
    }
}

/// <summary>
/// 问答页的一个可收起分组。
/// </summary>
public sealed class QaGroup
{
    /// <summary>
    /// Expanded defaults to false. Only the getting-started group and the groups that Filter
    /// returns are created open.
    /// </summary>
    public QaGroup(string title, string hint, IReadOnlyList<QaItem> items, bool expanded = false)
    {
        Title = title;
        Hint = hint;
        Items = items;
        IsExpanded = expanded;
    }

    public string Title { get; }

    public string Hint { get; }

    public IReadOnlyList<QaItem> Items { get; }

    public bool IsExpanded { get; }

    /// <summary>
    /// Label shown beside the title, e.g. "3 条" for a group of three items.
    /// </summary>
    public string CountLabel => $"{Items.Count} 条";

    public bool HasHint => !string.IsNullOrEmpty(Hint);

    /// <summary>
    /// Collapses the hint row when Hint is empty, as for the last group, which is built with
    /// string.Empty.
    /// </summary>
    public Visibility HintVisibility => HasHint ? Visibility.Visible : Visibility.Collapsed;
}

/// <summary>
/// 常见问答的静态内容。
/// </summary>
public static class QaContent
{
    /// <summary>
    /// Built once when the class is first used. Filter returns this same array for an empty query,
    /// so callers must treat the result as read-only.
    /// </summary>
    private static readonly QaGroup[] Source = BuildGroups();

    /// <summary>
    /// Group order here is the display order, and each expanded flag here is the group's state when
    /// no search is active.
    /// </summary>
    private static QaGroup[] BuildGroups()
    {
        return
        [
            new QaGroup("启动与连接", "最常见的三类报错", [
                new QaItem("为什么我启动游戏时提示 Dalnolix 代理版本获取失败？",
                    """
                    原版没有在国内部署 CDN 与服务器，跨境连接不稳定时就会取不到版本号，属于网络问题而不是文件损坏。

                    · 先重试一两次，多数情况能过去；
                    · 一直失败就去「设置」里关闭 Dalnolix 模式，手动填代理地址 https://play.launcher.example 后再启动；
                    · 换一个网络环境（例如手机热点）也常常有效。
                    """),
                new QaItem("为什么我反复出现 4021，各种方法都试过还是不行？",
                    """
                    这类错误基本是网络出口（IP 段）被风控，本地怎么折腾都没用。

                    · 联系你的网络服务商，请求重置或更换 IP 段；
                    · 仍然不行只能重装系统；
                    · 重装启动器、换代理、改 DNS 对这种情况无效。

                    如果你看到的是 4201，那通常是客户端版本不匹配，不是同一类问题，可以看「文档」页的错误码说明。
                    """),
                new QaItem("为什么提示服务器连接失败？",
                    """
                    大概率是瞬时波动，重新启动游戏再试一次就好，一般不会反复出现。

                    如果持续失败，再依次确认：代理是否在运行、代理地址是否为 https://play.launcher.example、当前服务器是否为「剧情 / 指令一体服」。
                    """),
            ]),

            new QaGroup("7.1 PC 上手流程", "按顺序做，别跳步", [
                new QaItem("从零开始怎么进 7.1？",
                    """
                    1. 转服成国服；
                    2. 使用米哈游官方启动器定位游戏；
                    3. 完成 7.0 → 7.1 的更新；
                    4. 再次转服为国际服；
                    5. 正常使用官方服务器游玩。
                    """),
                new QaItem("为什么要先用官方启动器更新？",
                    "这一步是把 7.0 的客户端补到 7.1，跳过它直接转服会留下残缺文件，进游戏后表现为版本不匹配（4201）或直接闪退。"),
            ], expanded: true),

            new QaGroup("账号与登录", "老玩家优先看这里", [
                new QaItem("老玩家提示账号或密码错误怎么办？",
                    "先去后台认领账号。不认领的会在几天后删档，账号里的角色与资源都找不回来。"),
                new QaItem("启动器提示无法获取版本号怎么办？",
                    "在设置里关闭 Dalnolix 模式，手动填上代理地址 https://play.launcher.example 再启动。这是官方给出的处理方式，和上面「Dalnolix 代理版本获取失败」是同一件事。"),
                new QaItem("忘记密码了怎么找回？",
                    "直接在启动器登录页点「忘记密码」，填注册邮箱收验证码就能改。改完之后其它设备上的登录状态会失效，需要重新登录。"),
            ]),

            new QaGroup("资源与角色获取", "7.0 剧情服", [
                new QaItem("武器在哪里买？", "蒙德的纪念馆：2000 原石换 4 星武器，8000 原石换 5 星武器。"),
                new QaItem("角色在哪里买？", "蒙德的杂货铺：8500 原石换 5 星角色，3000 原石换 4 星角色。"),
                new QaItem("原石怎么来？",
                    """
                    · 小怪 10、boss 300、深渊奖励 9000；
                    · 开宝箱可以获得原石，部分宝箱还有概率出五星圣遗物和武器；
                    · 开启锚点与神像；
                    · 领取副本产出可得 200 原石。
                    """),
                new QaItem("月卡怎么领？", "在后台搜索「空月祝福」并发送，每天可领 4000。"),
            ]),

            new QaGroup("世界等级与倍率", "越高越难，收益也越高", [
                new QaItem("新手该把世界等级升到多少？",
                    "建议先升到 45 级，暂时不要突破。先把一队角色养起来，练度不达标就把世界等级拉高，游玩体验会非常糟。"),
                new QaItem("世界等级对应的怪物血量倍率是多少？",
                    """
                    · 6 级：2 倍
                    · 7 级：3 倍
                    · 8 级：6 倍
                    · 9 级：10 倍
                    """),
                new QaItem("原石与圣遗物掉落倍率呢？",
                    "世界等级 6 / 7 / 8 / 9 分别对应 2 / 3 / 4 / 6 倍原石；副本的 5 星圣遗物倍率同样是 6 级 2 倍、7 级 3 倍、8 级 4 倍、9 级 6 倍。"),
                new QaItem("世界等级 9 要注意什么？",
                    "必须用后台下发任务来提升。建议不要跳过任务——跳过之后世界等级没升上去，后续会很难处理。"),
            ]),

            new QaGroup("任务与剧情", "跳过任务前务必读一遍", [
                new QaItem("剧情服能跳过蒙德主线吗？",
                    "不要跳序章。剧情服获取角色与武器主要靠商店，跳过序章有很大概率导致蒙德城内的商店无法开启，买不了角色就只能重开号。"),
                new QaItem("已经跳过了，蒙德城雾没散、商店 NPC 消失、出不了图怎么办？",
                    "去后台的任务里搜索 30904，接取并跳过该任务即可。蒙德御三家任务被跳过导致的这一串问题都用这个办法。"),
                new QaItem("还有别的注意事项吗？", "进群先看公告。大部分「任务卡住 / NPC 不见 / 无法出图」的问题，公告里都已经写明处理方式。"),
            ]),

            new QaGroup("群规与邀请码", "晴川 · 群公告", [
                new QaItem("公共邀请码没开放怎么办？",
                    "不要公屏询问，耐心等下一次开放。在这之前请默认自己无法游玩，保持活跃度即可，会在合适的时间开放注册。"),
                new QaItem("长期不发言会被踢吗？",
                    "群人数快满时会按最后发言时间清理不活跃成员。被清理后重新加群、保持活跃就可以。"),
                new QaItem("群规有哪些？",
                    """
                    1. 严禁任何盗卖与商业化；
                    2. 严禁违反群公约（例如鉴证、涩涩等）；
                    3. 严禁连续三条或以上消息反复刷屏，禁止骂战吵架；
                    4. PC 启动器和群文件已包含详细教程，不要重复询问已有答案的问题，也不要私信轰炸管理；
                    5. 一旦有违禁行为或倒卖，账号直接封禁，上游下游一并处理——所以给出邀请码之前请三思。
                    """),
            ]),

            new QaGroup("常用地址", string.Empty, [
                new QaItem("GM 网站 / 游戏地址", "https://play.launcher.example\n\n启动器的 Dalnolix 代理地址也是这个，在「设置 → 代理」里可以核对。"),
            ]),
        ];
    }

    /// <summary>
    /// 按关键字过滤问答，空关键字返回全部。
    /// </summary>
    public static IReadOnlyList<QaGroup> Filter(string keyword)
    {
        // Null, empty and whitespace-only keywords all give the full content. Surrounding spaces
        // are dropped, so " 4201 " searches for "4201".
        var word = keyword?.Trim() ?? string.Empty;
        if (word.Length == 0)
        {
            return Source;
        }

        var result = new List<QaGroup>();
        foreach (var group in Source)
        {
            // A group is kept only when at least one of its items matches. A title hit alone does
            // not bring a group into the results.
            var matched = group.Items.Where(item => item.Matches(word)).ToArray();
            if (matched.Length == 0)
            {
                continue;
            }

            // When the title also contains the word, the whole group is shown instead of just the
            // hits. For example, "4201" matches one item in the first group and one in the second,
            // and neither title contains it, so two expanded groups of one item each come back.
            var titleHit = group.Title.Contains(word, StringComparison.OrdinalIgnoreCase);
            // New groups are needed because IsExpanded has no setter. Results are always expanded
            // so hits are visible without a click.
            result.Add(new QaGroup(group.Title, group.Hint, titleHit ? group.Items : matched, expanded: true));
        }

        return result;
    }
}
