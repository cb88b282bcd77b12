using RalmeMex.Models.Config;
using RalmeMex.Models.Service;
using Xunit;

namespace RalmeMex.Tests;

public class PluginTests
{
    private static string UnlockerRoot(string ini)
    {
        var root = TestEnvironment.NewFolder();
        var dir = Path.Combine(root, "Plugins", "UnlockerIsland");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "config.ini"), ini);
        return root;
    }

    private static string Config(string root) => Path.Combine(root, "Plugins", "UnlockerIsland", "config.ini");

    [Fact]
    public void SetEnabledRenamesConfigAndIsEnabledFollows()
    {
        var root = UnlockerRoot("[Inject]\nValue=UnlockerIsland.dll\n");
        Assert.True(UnlockerConfig.SetEnabled(root, false));
        Assert.True(File.Exists(Config(root) + ".off"));
        Assert.False(File.Exists(Config(root)));
        Assert.False(UnlockerConfig.IsEnabled(root));
        Assert.True(UnlockerConfig.IsInstalled(root));

        Assert.True(UnlockerConfig.SetEnabled(root, true));
        Assert.True(UnlockerConfig.IsEnabled(root));
    }

    [Fact]
    public void SaveWritesOneValueAndKeepsTheRest()
    {
        var root = UnlockerRoot("[Inject]\r\nValue=UnlockerIsland.dll\r\n\r\n[FpsLimit]\r\n; comment\r\nValue=60\r\n\r\n[Other]\r\nValue=x\r\n");
        var limit = UnlockerConfig.AllSettings.First(s => s.Section == "FpsLimit");
        Assert.True(UnlockerConfig.Save(root, limit, "120"));
        Assert.Equal("[Inject]\r\nValue=UnlockerIsland.dll\r\n\r\n[FpsLimit]\r\n; comment\r\nValue=120\r\n\r\n[Other]\r\nValue=x\r\n",
            File.ReadAllText(Config(root)));
        Assert.Equal("120", UnlockerConfig.Load(root)["fpslimit"]);
    }

    [Fact]
    public void SaveAddsAMissingSection()
    {
        var root = UnlockerRoot("[Inject]\nValue=UnlockerIsland.dll");
        var overlay = UnlockerConfig.AllSettings.First(s => s.Section == "ModOverlay");
        Assert.True(UnlockerConfig.Save(root, overlay, "1"));
        Assert.Equal("[Inject]\nValue=UnlockerIsland.dll\n[ModOverlay]\nValue=1\n", File.ReadAllText(Config(root)));
    }

    [Fact]
    public void NormalizeClampsAnInteger()
    {
        var setting = new UnlockerSetting("S", "", "", UnlockerSettingKind.Integer, "60", 0, 1000);
        Assert.Equal("1000", UnlockerConfig.Normalize(setting, "5000.4"));
        Assert.Equal("60", UnlockerConfig.Normalize(setting, "abc"));
    }

    private static string ModsWithDisabledSwap()
    {
        var game = TestEnvironment.NewFolder();
        var mod = Path.Combine(ModOverlaySource.ModsRoot(game), "DISABLED_Skin");
        Directory.CreateDirectory(mod);
        File.WriteAllText(Path.Combine(mod, "mod.ini"), "[Constants]\nglobal $swapvar = 0\n\n[KeySwap]\nkey = ctrl VK_UP\ntype = cycle\n$swapvar = 0,1\n");
        return game;
    }

    [Fact]
    public void LoadReadsDisabledFolderAndKeyCodes()
    {
        var entry = Assert.Single(ModOverlaySource.Load(ModsWithDisabledSwap()));
        Assert.False(entry.Enabled);
        Assert.Equal("Skin", entry.Name);
        var key = Assert.Single(entry.Keys);
        Assert.Equal(("Swap", "Ctrl+UP"), (key.Name, key.Pressable));
        Assert.Equal([0x11, 0x26], key.Codes);
    }

    [Fact]
    public void ToggleRenamesTheFolder()
    {
        var game = ModsWithDisabledSwap();
        var entry = ModOverlaySource.Load(game)[0];
        Assert.Equal(string.Empty, ModOverlaySource.Toggle(entry, 0x79));
        Assert.True(Directory.Exists(Path.Combine(ModOverlaySource.ModsRoot(game), "Skin")));
        Assert.True(entry.Enabled);

        Assert.Equal(string.Empty, ModOverlaySource.Toggle(entry, 0x79));
        Assert.True(ModOverlaySource.Load(game).Single() is { Enabled: false, Name: "Skin" });
    }

    [Fact]
    public void ToggleRefusesWhenTheTargetExists()
    {
        var game = ModsWithDisabledSwap();
        Directory.CreateDirectory(Path.Combine(ModOverlaySource.ModsRoot(game), "Skin"));
        var entry = ModOverlaySource.Load(game).First(e => !e.Enabled);
        Assert.NotEqual(string.Empty, ModOverlaySource.Toggle(entry, 0x79));
        Assert.True(Directory.Exists(Path.Combine(ModOverlaySource.ModsRoot(game), "DISABLED_Skin")));
        Assert.False(entry.Enabled);
    }
}
