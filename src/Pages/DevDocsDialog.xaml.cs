/*
 * Builds a help dialog in code: the constructor sets the intro text and adds each bordered section
 * yielded by the lazy BuildSections iterator into SectionsRoot. Section wraps a title and body
 * blocks in a rounded panel. Para makes selectable, wrapped text and has a monospaced option for
 * directory trees and config snippets. A rendering error is caught and shown as a paragraph, and
 * presentation setup runs afterwards in either case.
 */
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;

namespace RalmeMex.Pages;

public sealed partial class DevDocsDialog : ContentDialog
{
    public DevDocsDialog()
    {
        InitializeComponent();
        DocsIntro.Text = "启动器通过注入器把 Plugins 目录下的插件 DLL 注入游戏进程，MOD 则交给 3DMigoto 加载器从 Mods 目录读取。照本文约定的目录与配置格式打包，就能用市场页的「安装本地插件」「上传 MOD ZIP」两个按钮安装自己做的东西。";
        try
        {
            // BuildSections is an iterator, so a failure inside any section surfaces during this
            // loop; sections added before it stay and the error paragraph is appended after them.
            foreach (var block in BuildSections())
            {
                SectionsRoot.Children.Add(block);
            }
        }
        catch (Exception ex)
        {
            SectionsRoot.Children.Add(Para("文档渲染失败：" + ex.Message));
        }

        // Sits after the try/catch, so presentation setup happens whether the content built or
        // failed.
        Models.Helper.DialogPresentation.Configure(this, DocsViewport, 620, 520);
    }

    /// <summary>
    /// Stacks a semibold title above the given blocks with spacing 8 and wraps them in a padded,
    /// rounded border whose gray fill has alpha 18 of 255.
    /// </summary>
    private static Border Section(string title, params UIElement[] blocks)
    {
        var panel = new StackPanel { Spacing = 8 };
        panel.Children.Add(new TextBlock
        {
            Text = title,
            FontSize = 17,
            FontWeight = FontWeights.SemiBold,
            TextWrapping = Microsoft.UI.Xaml.TextWrapping.Wrap
        });
        foreach (var block in blocks)
        {
            panel.Children.Add(block);
        }
        return new Border
        {
            Padding = new Thickness(16, 12, 16, 12),
            CornerRadius = new CornerRadius(10),
            Background = new SolidColorBrush(Windows.UI.Color.FromArgb(18, 128, 128, 128)),
            Child = panel
        };
    }

    /// <summary>
    /// Text wraps and is selectable so snippets can be copied; mono switches to Consolas with a
    /// fixed line height of 19 so tree diagrams keep their column alignment.
    /// </summary>
    private static TextBlock Para(string text, bool mono = false)
    {
        var block = new TextBlock
        {
            Text = text,
            FontSize = 13,
            TextWrapping = Microsoft.UI.Xaml.TextWrapping.Wrap,
            IsTextSelectionEnabled = true
        };
        if (mono)
        {
            block.FontFamily = new FontFamily("Consolas");
            block.LineHeight = 19;
        }
        return block;
    }

    /// <summary>
    /// Yields nine sections in display order, each built only when the consuming loop asks for it.
    /// </summary>
    private static IEnumerable<UIElement> BuildSections()
    {
        // Describes the plugin folder layout: a subfolder counts only if it holds config.ini,
        // which names the DLL to load from that same folder.
        yield return Section("1. 插件是什么",
            Para("插件是一个会被注入到游戏进程里的 DLL（例如自带的 UnlockerIsland.dll）。启动器拉起游戏时，注入器（UnlockerLauncher.dll）递归扫描游戏目录的 Plugins\\ 文件夹：只要某个子目录里有 config.ini，就按 config.ini 里声明的 DLL 名把同目录的 DLL 注入游戏。"),
            Para("Plugins\\\n  └─ MyPlugin\\\n      ├─ config.ini      ← 声明要注入的 DLL（必需）\n      └─ MyPlugin.dll    ← 你的插件", true));

        // Documents the shared config.ini format: an [Inject] section naming the DLL plus one
        // section per setting under a fixed Value key, which the settings page writes back in the
        // same format. Renaming the file disables the plugin.
        yield return Section("2. config.ini 契约",
            Para("config.ini 同时承担两个职责，二者写在同一个文件里："),
            Para("① 声明注入目标 —— [Inject] 节：\n\n[Inject]\nValue=MyPlugin.dll", true),
            Para("② 承载你自己的配置 —— 每个配置项一个节、键名固定为 Value：插件用 GetPrivateProfileIntA / GetPrivateProfileStringA 读取，启动器设置页用同样格式写回（写入立即生效）。"),
            Para("[MyFeature]\nValue=1        ← 0 关 / 1 开\n\n[MySpeed]\nValue=2.0      ← 数值项", true),
            Para("注意：注入器只认文件名 config.ini（改名成 config.ini.off 即等于禁用该插件），所以你的插件目录里必须始终有这个文件。"));

        yield return Section("3. 用「安装本地插件」安装",
            Para("插件按第 4 节打好 zip 后：插件市场 → 右上角「安装本地插件」→ 选择 zip。启动器会校验结构、写入游戏目录并生成安装记录（可在卡片上卸载，卸载会还原被覆盖的原文件）。"),
            Para("包含 Plugins\\UnlockerIsland\\ 路径的包会被识别为解锁器插件包（依赖 3DMigoto 加载器），其余包按根目录条目安装。升级时你在插件设置页改过的 config.ini 会被完整保留。"));

        // Zip layout expects files at the root rather than inside an extra wrapping folder.
        yield return Section("4. 插件包格式（zip）",
            Para("zip 根目录直接放文件，不要多套一层文件夹："),
            Para("MyPlugin-1.0.0.zip\n  ├─ UnlockerLauncher.dll            ← 注入器（装解锁器插件包时需要）\n  ├─ d3d11.dll / d3dx.ini …          ← 3DMigoto 加载器（仅加载器包需要）\n  └─ Plugins\\\n      └─ MyPlugin\\\n          ├─ config.ini\n          └─ MyPlugin.dll", true),
            Para("路径用正斜杠或反斜杠均可，中文文件名支持 UTF-8。"));

        // Explains mod zip placement: entries under a Mods prefix keep their paths, other packages
        // go into a per-package folder, and disabling prefixes the folder name with DISABLED.
        yield return Section("5. 上传 MOD ZIP（角色 MOD）",
            Para("MOD 市场 → 右上角「上传 MOD ZIP」→ 选择 zip。启动器会做四件事："),
            Para("· 探测包结构：含 Mods\\ 前缀的按原样铺开，否则整包塞进 Mods\\local-mod-<包名>；\n· 校验并解压到游戏目录，写安装记录；\n· 在市场页生成一张本地卡片，可以直接用开关启用 / 禁用（禁用 = 目录名加 DISABLED 前缀）；\n· 卸载时按记录删文件，不会动 Mods 下别的 MOD。"),
            Para("MOD 包约定：\nMyMod.zip\n  ├─ MyMod\\            ← 一个 MOD 一个文件夹，里面有 .ini 和贴图/模型\n  │   ├─ mod.ini\n  │   └─ *.buf / *.dds / *.ib\n  └─ preview.png       ← 可选，作封面用\n（也支持包里直接就是 .ini 文件，启动器会补一层文件夹）", true),
            Para("注意：MOD 依赖 3DMigoto 加载器，没装加载器时启动器会先提示安装；包内 MOD 有 toggle 变量的话，键位说明写在包内 ini 的 [Constants] 段即可。"));

        // Lists the in-game overlay hotkeys as a monospaced table.
        yield return Section("6. 游戏内悬浮窗与快捷键",
            Para("加载器在游戏里有一套 GIMI 帮助浮窗，文本已中文化。常用键位："),
            Para("F12        显示 / 隐藏这份游戏内帮助\nF6         临时关闭全部 GIMI 效果（排查“MOD 没生效”时用）\nF10        重载 MOD 与设置（热加载，改完 MOD 不用重启游戏）\nF9         按住期间禁用 GIMI（对比原版效果）\nInsert     = 旧版帮助浮窗里的“按 F10 不再显示”，小键盘 / 60% 键盘没有 F10 时用它\nCtrl+F12   切换开发者模式的着色器调试说明", true),
            Para("启动器自带的 MOD 开关浮窗（dalnolix-unlocker 插件）默认关闭，可在插件设置里开启；开关状态与市场页同步，改完立即生效，不需要重启游戏。"));

        // Compares the loader variants and says which to try when mods do not take effect.
        yield return Section("7. 加载器版本怎么选",
            Para("市场里的加载器不止一个版本，装上哪一个都能用，区别在加载方式："),
            Para("· 推荐版（影子加载）：3DMigoto 的 d3d11.dll 收在启动器目录，游戏目录保持干净，靠 Plugins\\UnlockerIsland 预加载后再让游戏复用；一把能装、能一键卸。\n· 兼容直装版：d3d11.dll 直接放进游戏根目录，不依赖任何注入器。影子加载被安全软件拦掉、或游戏是从官方启动器直接拉起的玩家用这个。\n· 出现“装了加载器但 MOD 不生效”，先换成兼容直装版试一次，再反馈日志。"),
            Para("市场页「加载器版本」按钮可以看到所有可用版本，带「推荐」标记的就是默认选项。"));

        // Development tips, one paragraph per point.
        yield return Section("8. 开发建议（以 UnlockerIsland 为例）",
            Para("· DllMain 里只做初始化排队，重活放到工作线程；插件在游戏主逻辑运行前被加载。"),
            Para("· 配置读取对齐启动器的 [节] Value= 格式，默认值与范围在插件里 clamp，避免界面与游戏两套语义。"),
            Para("· 诊断日志写到同目录 heartbeat.log（启动器的诊断页会读它），定位问题时先看它。"),
            Para("· 特征码扫描要带版本容错：游戏更新后扫不到就安全降级，不要崩溃。"),
            Para("· 需要画 UI 时参考 dalnolix-unlocker 的做法：挂 Present 钩子用 Direct2D 直接绘制。"),
            Para("· 别在游戏进程里做没必要的 Hook：多一个 Hook 就多一份和反作弊 / 其它插件抢函数的风险。"));

        // Covers publishing through the forum admin, where size and SHA-256 are computed on
        // upload, plus a licence reminder.
        yield return Section("9. 发布到市场",
            Para("本地验证没问题后，把 zip 交给管理员上传到论坛后台「插件市场 / MOD 市场」即可上架；上传时会自动计算大小与 SHA-256，客户端下载后逐包校验。"),
            Para("许可提醒：本启动器为 AGPL-3.0，引用第三方代码请一并遵守其协议（如 BetterGI 为 GPL-3.0，归属见 NOTICE.md）。"));
    }
}
