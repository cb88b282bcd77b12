/*
 * Computes the levelling and talent resources between two sets of inputs and writes the totals
 * into the page's text blocks. The constructor and the value-change handler both call Recalculate.
 * Recalculate reads and clamps the inputs, then gets level experience by linear interpolation
 * between anchor levels. It adds the fixed cost of each ascension level the range crosses and sums
 * three talent ranges from cumulative tables. The static tables are read-only, and the only
 * instance state is the settings object taken from navigation.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using RalmeMex.Models.Config;
using System;
using System.Collections.Generic;

namespace RalmeMex.Pages;

public sealed partial class CultivationPage
{
    /// <summary>
    /// Anchor points of cumulative experience by level; LevelExp interpolates linearly between
    /// neighbouring entries, so the table must stay sorted by level and start at level 1 with 0.
    /// </summary>
    private static readonly (int Level, long Exp)[] ExpCaps =
    [
        (1, 0L),
        (20, 27475L),
        (40, 155275L),
        (50, 403525L),
        (60, 1012525L),
        (70, 2232925L),
        (80, 4939475L),
        (90, 8362650L)
    ];

    /// <summary>
    /// Fixed cost charged once per listed level inside the range; Recalculate counts an entry only
    /// when levelFrom &lt; Level &lt;= levelTo, so starting exactly on an entry does not charge it
    /// again.
    /// </summary>
    private static readonly (int Level, long Mora)[] Ascensions =
    [
        (20, 20000),
        (40, 40000),
        (50, 60000),
        (60, 80000),
        (70, 100000),
        (80, 120000)
    ];

    /// <summary>
    /// Cumulative cost from talent level 1 up to each key, so a range costs the value at its end
    /// minus the value at its start, e.g. 6 to 9 gives 952500 - 122500 = 830000. The four tables
    /// below follow the same rule and must keep keys 1 to 10, since Recalculate indexes them
    /// directly.
    /// </summary>
    private static readonly Dictionary<int, long> TalentMora = new()
    {
        [1] = 0,
        [2] = 12500,
        [3] = 30000,
        [4] = 55000,
        [5] = 85000,
        [6] = 122500,
        [7] = 242500,
        [8] = 502500,
        [9] = 952500,
        [10] = 1652500
    };

    private static readonly Dictionary<int, int> TalentTeaching = new()
    {
        [1] = 0,
        [2] = 3,
        [3] = 3,
        [4] = 3,
        [5] = 3,
        [6] = 3,
        [7] = 3,
        [8] = 3,
        [9] = 3,
        [10] = 3
    };

    private static readonly Dictionary<int, int> TalentGuide = new()
    {
        [1] = 0,
        [2] = 0,
        [3] = 2,
        [4] = 6,
        [5] = 12,
        [6] = 21,
        [7] = 21,
        [8] = 21,
        [9] = 21,
        [10] = 21
    };

    private static readonly Dictionary<int, int> TalentPhilosophy = new()
    {
        [1] = 0,
        [2] = 0,
        [3] = 0,
        [4] = 0,
        [5] = 0,
        [6] = 0,
        [7] = 4,
        [8] = 10,
        [9] = 22,
        [10] = 38
    };

    private static readonly Dictionary<int, int> TalentWeekly = new()
    {
        [1] = 0,
        [2] = 0,
        [3] = 0,
        [4] = 0,
        [5] = 0,
        [6] = 0,
        [7] = 1,
        [8] = 2,
        [9] = 4,
        [10] = 6
    };

    private AppSettings _settings = new();

    public CultivationPage()
    {
        InitializeComponent();
        Recalculate();
    }

    /// <summary>
    /// Replaces the default settings only when navigation passes an AppSettings; any other
    /// parameter leaves the current instance in place.
    /// </summary>
    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);

        if (e.Parameter is AppSettings settings)
        {
            _settings = settings;
        }
    }

    private void Back_Click(object sender, RoutedEventArgs e)
    {
        if (App.MainWindow is MainWindow mainWindow)
        {
            mainWindow.NavigateToExtras();
        }
    }

    private void AnyInput_ValueChanged(NumberBox sender, NumberBoxValueChangedEventArgs args)
    {
        Recalculate();
    }

    private void Recalculate()
    {
        // Returns early while MoraText is still null, so a call made before the named elements are
        // assigned does nothing instead of throwing.
        if (MoraText == null)
        {
            return;
        }

        // Empty boxes fall back to 1 and 90, values are truncated to int and clamped to 1..90, and
        // a reversed range is swapped so the rest can assume levelFrom <= levelTo.
        var levelFrom = Clamp((int)SafeValue(LevelFromBox, 1), 1, 90);
        var levelTo = Clamp((int)SafeValue(LevelToBox, 90), 1, 90);
        if (levelTo < levelFrom)
        {
            (levelFrom, levelTo) = (levelTo, levelFrom);
        }

        var levelExp = ExperienceBetween(levelFrom, levelTo);
        // Levelling cost is a fifth of the experience, rounded: 91375 experience for levels 1 to
        // 30 gives 18275.
        var levelMora = (long)Math.Round(levelExp * 0.2);
        var breakMora = 0L;

        foreach (var ascension in Ascensions)
        {
            if (ascension.Level > levelFrom && ascension.Level <= levelTo)
            {
                breakMora += ascension.Mora;
            }
        }

        var tmora = 0L;
        var tteaching = 0;
        var tguide = 0;
        var tphilosophy = 0;
        var tweekly = 0;
        var crown = 0;

        // Each tuple is one talent's from/to pair with fallbacks 1 and 10; ordering by min/max and
        // clamping to 1..10 keeps every dictionary lookup within its keys.
        foreach (var talent in new[]
        {
            ((int)SafeValue(NaFromBox, 1), (int)SafeValue(NaToBox, 10)),
            ((int)SafeValue(SkillFromBox, 1), (int)SafeValue(SkillToBox, 10)),
            ((int)SafeValue(BurstFromBox, 1), (int)SafeValue(BurstToBox, 10))
        })
        {
            var from = Clamp(Math.Min(talent.Item1, talent.Item2), 1, 10);
            var to = Clamp(Math.Max(talent.Item1, talent.Item2), 1, 10);

            tmora += TalentMora[to] - TalentMora[from];
            tteaching += TalentTeaching[to] - TalentTeaching[from];
            tguide += TalentGuide[to] - TalentGuide[from];
            tphilosophy += TalentPhilosophy[to] - TalentPhilosophy[from];
            tweekly += TalentWeekly[to] - TalentWeekly[from];

            // A range adds one to the crown count only when it ends at 10 and starts below it, so
            // 10 to 10 adds nothing.
            if (to >= 10 && from < 10)
            {
                crown++;
            }
        }

        var totalMora = levelMora + breakMora + tmora;
        // 经验书按 20,000 经验折算，与页面所列“每本 20,000 经验”口径一致。
        var books = (long)Math.Ceiling(levelExp / 20000.0);

        MoraText.Text = Format(totalMora);
        ExpBookText.Text = Format(books);
        ExpText.Text = Format(levelExp);
        BookText.Text = $"{tteaching} / {tguide} / {tphilosophy}";
        WeeklyText.Text = tweekly.ToString();
        CrownText.Text = crown.ToString();
        // The short message appears only when experience and total cost are both zero; otherwise
        // the detail line lists each cost part.
        DetailText.Text = levelExp == 0 && totalMora == 0
            ? "当前已经是目标状态，不需要额外材料。"
            : $"等级 {levelFrom} → {levelTo}：经验 {Format(levelExp)}，升级摩拉 {Format(levelMora)}，突破摩拉 {Format(breakMora)}；天赋摩拉 {Format(tmora)}。经验书按每本 20,000 经验折算。";
    }

    private static long ExperienceBetween(int from, int to)
    {
        if (to <= from)
        {
            return 0;
        }

        // Range experience is the difference of cumulative values, e.g. levels 1 to 30 give 91375
        // - 0.
        return LevelExp(to) - LevelExp(from);
    }

    /// <summary>
    /// Finds the first anchor pair whose right level is at least the input and returns the left
    /// value for levels at or below the left anchor; otherwise it interpolates. Levels past the
    /// last anchor return its value.
    /// </summary>
    private static long LevelExp(int level)
    {
        for (var index = 0; index < ExpCaps.Length - 1; index++)
        {
            var (leftLevel, leftExp) = ExpCaps[index];
            var (rightLevel, rightExp) = ExpCaps[index + 1];

            if (level > rightLevel)
            {
                continue;
            }

            if (level <= leftLevel)
            {
                return leftExp;
            }

            // For level 30 between (20, 27475) and (40, 155275) the progress is 10/20 = 0.5, so
            // the result is 27475 + round(127800 × 0.5) = 91375.
            var progress = (double)(level - leftLevel) / (rightLevel - leftLevel);
            return leftExp + (long)Math.Round((rightExp - leftExp) * progress);
        }

        return ExpCaps[^1].Exp;
    }

    private static double SafeValue(NumberBox? box, double fallback)
    {
        // An empty NumberBox reports NaN, so both a null box and NaN yield the fallback.
        var value = box?.Value ?? fallback;
        return double.IsNaN(value) ? fallback : value;
    }

    private static int Clamp(int value, int min, int max)
    {
        return Math.Min(max, Math.Max(min, value));
    }

    private static string Format(long value)
    {
        // N0 uses the current culture's group separators and no decimal places.
        return value.ToString("N0");
    }
}
