/*
 * Maps XAML type names and runtime Type objects to positions in two lookup tables, creates
 * instances of a set of pages, windows, controls, models and collections, and forces the static
 * constructors of a set of types to run. Both lookups scan their table from the start and return
 * the first matching position, or -1 when nothing matches. Each lookup calls InitTypeTables on
 * first use when its table is still null. Each Activate_ method builds a fresh object through a
 * parameterless constructor and returns it as object?. Each StaticInitializer_ method runs a
 * type's class constructor through RuntimeHelpers without creating an instance. Every member shown
 * is private, so only code inside this partial class can reach them.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System;
using System.Text.Json.Serialization;
using Windows.UI;
using Windows.UI.Text;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Interop;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Media.Media3D;
using Microsoft.UI.Xaml.Navigation;
using RalmeMex.Frameworks;
using RalmeMex.Models;
using RalmeMex.Controls;
using RalmeMex.Models.Service;
using RalmeMex.Pages;
using RalmeMex.Pages.SettingPages;
using Windows.Data.Xml.Dom;
using Windows.Globalization.NumberFormatting;
using System.Windows.Input;
using RalmeMex.Pages.Controls;
using RalmeMex.Models.Enum;
using H.NotifyIcon;
using H.NotifyIcon.Core;
using Vanara.PInvoke;

namespace RalmeMex.RalmeMex_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        #region 根据类型名获取类型索引
        /// <summary>
        /// Returns the position of typeName in _typeNameTable by a linear scan from index 0, so the
        /// cost grows with the table's length and a name near the end costs a full pass. If the
        /// same name were listed twice, the lower position would win, because the loop returns on
        /// the first hit.
        /// </summary>
        private int LookupTypeIndexByName(string typeName)
        {
            // The tables are set up lazily: the first lookup calls InitTypeTables while the name
            // table is still null, and later calls skip it. The loop below reads
            // _typeNameTable.Length straight away, so the field must be non-null once that call
            // returns, or the loop throws a NullReferenceException.
            if (_typeNameTable == null) { InitTypeTables(); }
            // Walks every entry in order, so the search stops at the first match rather than the
            // best one, and on a miss it has touched every entry before giving up.
            for (int i = 0; i < _typeNameTable.Length; ++i)
            {
                // CompareOrdinal compares raw character codes, so the match is case-sensitive and
                // ignores culture. For example "HomePage" against "homepage" gives a nonzero
                // result and the loop moves on. A null typeName compares equal only to a null
                // entry and unequal to any string, so a null argument does not throw here.
                if (0 == global::System.String.CompareOrdinal(_typeNameTable[i], typeName))
                {
                    // The returned value is a position in _typeNameTable, so it only has meaning
                    // alongside tables that are laid out in the same order.
                    return i;
                }
            }
            // -1 is the not-found result. Callers must test for it before using the value as an
            // index, since indexing an array with -1 throws.
            return -1;
        }
        #endregion

        #region 根据类型获取类型索引
        /// <summary>
        /// Returns the position of a Type in _typeTable by the same linear scan as the name lookup.
        /// Type equality is by identity, so a subclass does not match its base type's entry.
        /// Generic types closed over different arguments are also distinct:
        /// ObservableCollection&lt;string&gt; and ObservableCollection&lt;GbCardModel&gt; would
        /// need separate entries.
        /// </summary>
        private int LookupTypeIndexByType(global::System.Type type)
        {
            // This checks only _typeTable, not the name table, before reading _typeTable.Length
            // below. After InitTypeTables returns, _typeTable must be non-null for the loop to
            // run.
            if (_typeTable == null) { InitTypeTables(); }
            for (int i = 0; i < _typeTable.Length; ++i)
            {
                // The first matching entry wins. A null type compares equal only to a null entry.
                if (type == _typeTable[i])
                {
                    return i;
                }
            }
            // Not-found result, the same convention as the name lookup, so callers can handle both
            // lookups the same way.
            return -1;
        }
        #endregion

        #region 类型对象的实例化
        /// <summary>
        /// Each Activate_ method calls the type's parameterless constructor and returns a new
        /// object on every call; nothing is cached or shared between calls. The return type is
        /// object? for every one of them, so they all have the same shape whatever concrete type
        /// they build. XamlControlsResources is a resource dictionary type from
        /// Microsoft.UI.Xaml.Controls.
        /// </summary>
        private object? Activate_0_XamlControlsResources() => new global::Microsoft.UI.Xaml.Controls.XamlControlsResources();
        private object? Activate_4_AcrylicBrush() => new global::Microsoft.UI.Xaml.Media.AcrylicBrush();
        /// <summary>
        /// Library controls such as NavigationView are created bare here; no properties are set and
        /// nothing is attached to a parent.
        /// </summary>
        private object? Activate_15_NavigationView() => new global::Microsoft.UI.Xaml.Controls.NavigationView();
        private object? Activate_32_NavigationViewTemplateSettings() => new global::Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings();
        /// <summary>
        /// For the app's own pages and panels, activation runs that class's constructor, so any
        /// work the constructor does happens again on each call.
        /// </summary>
        private object? Activate_34_NoticePanel() => new global::RalmeMex.Pages.NoticePanel();
        private object? Activate_36_NavigationViewItemSeparator() => new global::Microsoft.UI.Xaml.Controls.NavigationViewItemSeparator();
        private object? Activate_38_NavigationViewItem() => new global::Microsoft.UI.Xaml.Controls.NavigationViewItem();
        private object? Activate_40_InfoBadge() => new global::Microsoft.UI.Xaml.Controls.InfoBadge();
        /// <summary>
        /// Each call creates a separate MainWindow object; nothing here returns an existing window.
        /// </summary>
        private object? Activate_42_MainWindow() => new global::RalmeMex.MainWindow();
        private object? Activate_43_AddonPage() => new global::RalmeMex.Pages.AddonPage();
        private object? Activate_45_ProgressBar() => new global::Microsoft.UI.Xaml.Controls.ProgressBar();
        private object? Activate_50_Expander() => new global::Microsoft.UI.Xaml.Controls.Expander();
        private object? Activate_53_InfoBar() => new global::Microsoft.UI.Xaml.Controls.InfoBar();
        private object? Activate_58_InfoBarTemplateSettings() => new global::Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings();
        private object? Activate_59_NumberBox() => new global::Microsoft.UI.Xaml.Controls.NumberBox();
        private object? Activate_66_AutomationPage() => new global::RalmeMex.Pages.AutomationPage();
        private object? Activate_67_BetaApplyDialog() => new global::RalmeMex.Pages.BetaApplyDialog();
        private object? Activate_68_BetterGiDownloadPage() => new global::RalmeMex.Pages.BetterGiDownloadPage();
        private object? Activate_69_ProgressRing() => new global::Microsoft.UI.Xaml.Controls.ProgressRing();
        private object? Activate_71_ChangelogDialog() => new global::RalmeMex.Pages.ChangelogDialog();
        /// <summary>
        /// Generic collections are closed over one element type each, so
        /// ObservableCollection&lt;string&gt; and Collection&lt;string&gt; get separate activators.
        /// Each call returns a new, empty collection.
        /// </summary>
        private object? Activate_72_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<string>();
        private object? Activate_73_Collection() => new global::System.Collections.ObjectModel.Collection<string>();
        /// <summary>
        /// The ChangelogHistoryEntry collections and the model itself come from RalmeMex.Models,
        /// not from the Pages namespace like the other app models in this list.
        /// </summary>
        private object? Activate_74_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Models.ChangelogHistoryEntry>();
        private object? Activate_75_Collection() => new global::System.Collections.ObjectModel.Collection<global::RalmeMex.Models.ChangelogHistoryEntry>();
        private object? Activate_76_ChangelogHistoryEntry() => new global::RalmeMex.Models.ChangelogHistoryEntry();
        private object? Activate_80_BackgroundImagePositionControl() => new global::RalmeMex.Pages.Controls.BackgroundImagePositionControl();
        private object? Activate_82_CultivationPage() => new global::RalmeMex.Pages.CultivationPage();
        private object? Activate_83_DevDocsDialog() => new global::RalmeMex.Pages.DevDocsDialog();
        private object? Activate_84_DeveloperLicensePage() => new global::RalmeMex.Pages.DeveloperLicensePage();
        private object? Activate_85_DiagnosticsPage() => new global::RalmeMex.Pages.DiagnosticsPage();
        private object? Activate_86_DownloadGameDialog() => new global::RalmeMex.Pages.DownloadGameDialog();
        private object? Activate_91_ExtrasPage() => new global::RalmeMex.Pages.ExtrasPage();
        /// <summary>
        /// GameVersionSnapshotItem lives in RalmeMex.Pages while GameVersionSnapshot on the next
        /// line lives in RalmeMex.Models.Service. They are two different types despite their
        /// similar names.
        /// </summary>
        private object? Activate_92_WebView2() => new global::Microsoft.UI.Xaml.Controls.WebView2();
        private object? Activate_96_ForumPage() => new global::RalmeMex.Pages.ForumPage();
        private object? Activate_97_FpsOverlayWindow() => new global::RalmeMex.Pages.FpsOverlayWindow();
        private object? Activate_99_GameBananaPanel() => new global::RalmeMex.Pages.GameBananaPanel();
        /// <summary>
        /// The GbCardModel collections get activators, but GbCardModel itself does not appear among
        /// the activators; further down it has only a static initializer.
        /// </summary>
        private object? Activate_100_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Pages.GbCardModel>();
        private object? Activate_101_Collection() => new global::System.Collections.ObjectModel.Collection<global::RalmeMex.Pages.GbCardModel>();
        private object? Activate_106_GameUpdatePage() => new global::RalmeMex.Pages.GameUpdatePage();
        private object? Activate_107_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Pages.GameVersionSnapshotItem>();
        private object? Activate_108_Collection() => new global::System.Collections.ObjectModel.Collection<global::RalmeMex.Pages.GameVersionSnapshotItem>();
        private object? Activate_109_GameVersionSnapshotItem() => new global::RalmeMex.Pages.GameVersionSnapshotItem();
        private object? Activate_110_GameVersionSnapshot() => new global::RalmeMex.Models.Service.GameVersionSnapshot();
        private object? Activate_111_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Pages.GameVersionChangeItem>();
        private object? Activate_112_Collection() => new global::System.Collections.ObjectModel.Collection<global::RalmeMex.Pages.GameVersionChangeItem>();
        private object? Activate_113_GameVersionChangeItem() => new global::RalmeMex.Pages.GameVersionChangeItem();
        private object? Activate_115_AnimatedIcon() => new global::Microsoft.UI.Xaml.Controls.AnimatedIcon();
        /// <summary>
        /// The animated visual source comes from the Microsoft.UI.Xaml.Controls.AnimatedVisuals
        /// namespace, which is named in full here.
        /// </summary>
        private object? Activate_117_AnimatedSettingsVisualSource() => new global::Microsoft.UI.Xaml.Controls.AnimatedVisuals.AnimatedSettingsVisualSource();
        private object? Activate_119_HomePage() => new global::RalmeMex.Pages.HomePage();
        private object? Activate_120_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Pages.HomeNoticeItem>();
        private object? Activate_121_Collection() => new global::System.Collections.ObjectModel.Collection<global::RalmeMex.Pages.HomeNoticeItem>();
        private object? Activate_123_RadioButtons() => new global::Microsoft.UI.Xaml.Controls.RadioButtons();
        private object? Activate_124_HomeSettingDialog() => new global::RalmeMex.Pages.HomeSettingDialog();
        private object? Activate_131_LoginWindow() => new global::RalmeMex.Pages.LoginWindow();
        private object? Activate_132_MacroMarketPage() => new global::RalmeMex.Pages.MacroMarketPage();
        private object? Activate_133_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Pages.MacroCardModel>();
        private object? Activate_134_Collection() => new global::System.Collections.ObjectModel.Collection<global::RalmeMex.Pages.MacroCardModel>();
        /// <summary>
        /// MacroCardModel, unlike MarketCardModel below, has an activator for the model type as
        /// well as for its collections.
        /// </summary>
        private object? Activate_135_MacroCardModel() => new global::RalmeMex.Pages.MacroCardModel();
        private object? Activate_136_ItemsRepeater() => new global::Microsoft.UI.Xaml.Controls.ItemsRepeater();
        /// <summary>
        /// ItemsRepeater and the layout and transition types that follow are all created with
        /// default settings.
        /// </summary>
        private object? Activate_138_ItemCollectionTransitionProvider() => new global::Microsoft.UI.Xaml.Controls.ItemCollectionTransitionProvider();
        private object? Activate_140_UniformGridLayout() => new global::Microsoft.UI.Xaml.Controls.UniformGridLayout();
        private object? Activate_141_VirtualizingLayout() => new global::Microsoft.UI.Xaml.Controls.VirtualizingLayout();
        private object? Activate_146_MarketPage() => new global::RalmeMex.Pages.MarketPage();
        private object? Activate_147_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Pages.MarketCardModel>();
        private object? Activate_148_Collection() => new global::System.Collections.ObjectModel.Collection<global::RalmeMex.Pages.MarketCardModel>();
        private object? Activate_150_ModMarketPage() => new global::RalmeMex.Pages.ModMarketPage();
        private object? Activate_151_ModOverlayWindow() => new global::RalmeMex.Pages.ModOverlayWindow();
        private object? Activate_152_ModPublishDialog() => new global::RalmeMex.Pages.ModPublishDialog();
        private object? Activate_154_PluginPage() => new global::RalmeMex.Pages.PluginPage();
        private object? Activate_155_QaPage() => new global::RalmeMex.Pages.QaPage();
        private object? Activate_156_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Models.QaGroup>();
        private object? Activate_157_Collection() => new global::System.Collections.ObjectModel.Collection<global::RalmeMex.Models.QaGroup>();
        private object? Activate_161_ServerSwitchPage() => new global::RalmeMex.Pages.ServerSwitchPage();
        /// <summary>
        /// The Pages.SettingPages types below are created the same way as the Pages types, through
        /// their parameterless constructors.
        /// </summary>
        private object? Activate_162_AboutSettingPage() => new global::RalmeMex.Pages.SettingPages.AboutSettingPage();
        private object? Activate_163_AchievementPage() => new global::RalmeMex.Pages.SettingPages.AchievementPage();
        private object? Activate_164_AdvancedSettingPage() => new global::RalmeMex.Pages.SettingPages.AdvancedSettingPage();
        private object? Activate_165_AppearanceSettingPage() => new global::RalmeMex.Pages.SettingPages.AppearanceSettingPage();
        private object? Activate_166_DeveloperSettingPage() => new global::RalmeMex.Pages.SettingPages.DeveloperSettingPage();
        private object? Activate_167_DocumentSettingPage() => new global::RalmeMex.Pages.SettingPages.DocumentSettingPage();
        private object? Activate_168_EasterEggPage() => new global::RalmeMex.Pages.SettingPages.EasterEggPage();
        private object? Activate_169_GameSettingPage() => new global::RalmeMex.Pages.SettingPages.GameSettingPage();
        private object? Activate_170_GeneralSettingPage() => new global::RalmeMex.Pages.SettingPages.GeneralSettingPage();
        private object? Activate_171_LaunchSettingPage() => new global::RalmeMex.Pages.SettingPages.LaunchSettingPage();
        private object? Activate_172_NoticeSettingPage() => new global::RalmeMex.Pages.SettingPages.NoticeSettingPage();
        private object? Activate_173_ScreenshotSettingPage() => new global::RalmeMex.Pages.SettingPages.ScreenshotSettingPage();
        private object? Activate_174_ServiceStatusPage() => new global::RalmeMex.Pages.SettingPages.ServiceStatusPage();
        private object? Activate_175_SponsorSettingPage() => new global::RalmeMex.Pages.SettingPages.SponsorSettingPage();
        private object? Activate_176_StorageSettingPage() => new global::RalmeMex.Pages.SettingPages.StorageSettingPage();
        private object? Activate_177_NavigationViewItemHeader() => new global::Microsoft.UI.Xaml.Controls.NavigationViewItemHeader();
        private object? Activate_178_SettingsPage() => new global::RalmeMex.Pages.SettingsPage();
        private object? Activate_179_SponsorCard() => new global::RalmeMex.Pages.SponsorCard();
        /// <summary>
        /// TaskbarIcon from H.NotifyIcon and TrayIcon from H.NotifyIcon.Core are separate types.
        /// Each call creates a new icon object that is independent of any other.
        /// </summary>
        private object? Activate_183_TaskbarIcon() => new global::H.NotifyIcon.TaskbarIcon();
        private object? Activate_184_TrayIcon() => new global::H.NotifyIcon.Core.TrayIcon();
        private object? Activate_193_SystemTrayWindow() => new global::RalmeMex.SystemTrayWindow();
        /// <summary>
        /// TreeViewNode is a data node used by TreeView rather than a visual element. It is the
        /// last type this file can construct.
        /// </summary>
        private object? Activate_194_TreeViewNode() => new global::Microsoft.UI.Xaml.Controls.TreeViewNode();
        #endregion

        #region 类型对象的静态初始化
        /// <summary>
        /// Each StaticInitializer_ method passes the type's handle to
        /// RuntimeHelpers.RunClassConstructor. That call runs the static constructor if it has not
        /// already run. The runtime runs a class constructor at most once per process, so calling
        /// one of these again has no further effect. No instance is created.
        /// </summary>
        private void StaticInitializer_0_XamlControlsResources() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.XamlControlsResources).TypeHandle);
        private void StaticInitializer_4_AcrylicBrush() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Media.AcrylicBrush).TypeHandle);
        /// <summary>
        /// Windows.UI.Color is a value type. Like the other structs, enums and interfaces in this
        /// list, it can be initialized here but has no Activate_ method in this file.
        /// </summary>
        private void StaticInitializer_6_Color() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Windows.UI.Color).TypeHandle);
        /// <summary>
        /// System.ValueType, the base of all structs, is listed on its own. It is an abstract type,
        /// so the only thing done with it here is running its class constructor.
        /// </summary>
        private void StaticInitializer_7_ValueType() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.ValueType).TypeHandle);
        /// <summary>
        /// The handle is for the closed type Nullable&lt;Double&gt; only. Initializing it does not
        /// touch Nullable types with other arguments.
        /// </summary>
        private void StaticInitializer_9_Nullable() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Nullable<global::System.Double>).TypeHandle);
        private void StaticInitializer_10_TimeSpan() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.TimeSpan).TypeHandle);
        private void StaticInitializer_11_Thickness() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Thickness).TypeHandle);
        /// <summary>
        /// WindowEx comes from the app's RalmeMex.Frameworks namespace. It has a static initializer
        /// here but no activator in this file.
        /// </summary>
        private void StaticInitializer_12_WindowEx() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Frameworks.WindowEx).TypeHandle);
        /// <summary>
        /// IntPtr is a primitive-sized struct. RunClassConstructor simply returns if it has no
        /// static constructor to run.
        /// </summary>
        private void StaticInitializer_14_IntPtr() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.IntPtr).TypeHandle);
        private void StaticInitializer_15_NavigationView() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationView).TypeHandle);
        private void StaticInitializer_17_NavigationViewPaneDisplayMode() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode).TypeHandle);
        /// <summary>
        /// System.Enum, the base of all enums, is listed next to the NavigationView enums that
        /// surround it.
        /// </summary>
        private void StaticInitializer_18_Enum() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Enum).TypeHandle);
        private void StaticInitializer_19_NavigationViewBackButtonVisible() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible).TypeHandle);
        /// <summary>
        /// Interface handles such as IList&lt;object&gt; can be passed to RunClassConstructor as
        /// well. Only an interface's own static constructor, if it has one, would run.
        /// </summary>
        private void StaticInitializer_21_IList() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IList<object>).TypeHandle);
        private void StaticInitializer_23_NavigationViewDisplayMode() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode).TypeHandle);
        private void StaticInitializer_28_NavigationViewOverflowLabelMode() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode).TypeHandle);
        private void StaticInitializer_30_NavigationViewSelectionFollowsFocus() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus).TypeHandle);
        private void StaticInitializer_31_NavigationViewShoulderNavigationEnabled() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled).TypeHandle);
        private void StaticInitializer_32_NavigationViewTemplateSettings() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings).TypeHandle);
        private void StaticInitializer_34_NoticePanel() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.NoticePanel).TypeHandle);
        private void StaticInitializer_36_NavigationViewItemSeparator() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItemSeparator).TypeHandle);
        private void StaticInitializer_37_NavigationViewItemBase() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItemBase).TypeHandle);
        private void StaticInitializer_38_NavigationViewItem() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItem).TypeHandle);
        private void StaticInitializer_40_InfoBadge() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.InfoBadge).TypeHandle);
        private void StaticInitializer_42_MainWindow() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.MainWindow).TypeHandle);
        private void StaticInitializer_43_AddonPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.AddonPage).TypeHandle);
        private void StaticInitializer_45_ProgressBar() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressBar).TypeHandle);
        private void StaticInitializer_47_ProgressBarTemplateSettings() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressBarTemplateSettings).TypeHandle);
        /// <summary>
        /// AppUpdateDialog has a static initializer but no activator in this file. Through these
        /// methods it can be initialized but not constructed. The same holds for
        /// ClearRollbackInfoDialog, CloudRestoreDialog and DpsOverlayWindow further down.
        /// </summary>
        private void StaticInitializer_48_AppUpdateDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.AppUpdateDialog).TypeHandle);
        private void StaticInitializer_50_Expander() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.Expander).TypeHandle);
        private void StaticInitializer_51_ExpandDirection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ExpandDirection).TypeHandle);
        private void StaticInitializer_52_ExpanderTemplateSettings() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings).TypeHandle);
        private void StaticInitializer_53_InfoBar() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.InfoBar).TypeHandle);
        private void StaticInitializer_54_InfoBarSeverity() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.InfoBarSeverity).TypeHandle);
        /// <summary>
        /// ICommand is taken from System.Windows.Input, which is imported at the top alongside the
        /// Microsoft.UI.Xaml namespaces.
        /// </summary>
        private void StaticInitializer_56_ICommand() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Windows.Input.ICommand).TypeHandle);
        private void StaticInitializer_58_InfoBarTemplateSettings() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings).TypeHandle);
        private void StaticInitializer_59_NumberBox() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NumberBox).TypeHandle);
        /// <summary>
        /// INumberFormatter2 is a Windows Runtime interface from
        /// Windows.Globalization.NumberFormatting. It is initialized here only; nothing in this
        /// file constructs it.
        /// </summary>
        private void StaticInitializer_60_INumberFormatter2() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Windows.Globalization.NumberFormatting.INumberFormatter2).TypeHandle);
        private void StaticInitializer_63_NumberBoxSpinButtonPlacementMode() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode).TypeHandle);
        private void StaticInitializer_65_NumberBoxValidationMode() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NumberBoxValidationMode).TypeHandle);
        private void StaticInitializer_66_AutomationPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.AutomationPage).TypeHandle);
        private void StaticInitializer_67_BetaApplyDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.BetaApplyDialog).TypeHandle);
        private void StaticInitializer_68_BetterGiDownloadPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.BetterGiDownloadPage).TypeHandle);
        private void StaticInitializer_69_ProgressRing() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing).TypeHandle);
        private void StaticInitializer_70_ProgressRingTemplateSettings() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings).TypeHandle);
        private void StaticInitializer_71_ChangelogDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.ChangelogDialog).TypeHandle);
        /// <summary>
        /// Each closed generic collection gets its own call, because every element type yields a
        /// distinct runtime type with its own class constructor. For example, running
        /// ObservableCollection&lt;string&gt;'s constructor is separate from running
        /// Collection&lt;string&gt;'s constructor on the next line.
        /// </summary>
        private void StaticInitializer_72_ObservableCollection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<string>).TypeHandle);
        private void StaticInitializer_73_Collection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<string>).TypeHandle);
        private void StaticInitializer_74_ObservableCollection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Models.ChangelogHistoryEntry>).TypeHandle);
        private void StaticInitializer_75_Collection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<global::RalmeMex.Models.ChangelogHistoryEntry>).TypeHandle);
        private void StaticInitializer_76_ChangelogHistoryEntry() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Models.ChangelogHistoryEntry).TypeHandle);
        /// <summary>
        /// IReadOnlyList&lt;string&gt; has a static initializer but no activator, which fits with
        /// it being an interface.
        /// </summary>
        private void StaticInitializer_77_IReadOnlyList() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IReadOnlyList<string>).TypeHandle);
        private void StaticInitializer_78_ClearRollbackInfoDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.ClearRollbackInfoDialog).TypeHandle);
        private void StaticInitializer_79_CloudRestoreDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.CloudRestoreDialog).TypeHandle);
        private void StaticInitializer_80_BackgroundImagePositionControl() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.Controls.BackgroundImagePositionControl).TypeHandle);
        private void StaticInitializer_82_CultivationPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.CultivationPage).TypeHandle);
        private void StaticInitializer_83_DevDocsDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.DevDocsDialog).TypeHandle);
        private void StaticInitializer_84_DeveloperLicensePage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.DeveloperLicensePage).TypeHandle);
        private void StaticInitializer_85_DiagnosticsPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.DiagnosticsPage).TypeHandle);
        private void StaticInitializer_86_DownloadGameDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.DownloadGameDialog).TypeHandle);
        /// <summary>
        /// ServerRegionType and VoiceLanguageType are app enums from RalmeMex.Models.Enum. They are
        /// initialized but never constructed here.
        /// </summary>
        private void StaticInitializer_87_ServerRegionType() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Models.Enum.ServerRegionType).TypeHandle);
        private void StaticInitializer_88_VoiceLanguageType() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Models.Enum.VoiceLanguageType).TypeHandle);
        private void StaticInitializer_89_DpsOverlayWindow() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.DpsOverlayWindow).TypeHandle);
        private void StaticInitializer_91_ExtrasPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.ExtrasPage).TypeHandle);
        private void StaticInitializer_92_WebView2() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.WebView2).TypeHandle);
        /// <summary>
        /// CoreWebView2 is named with its full namespace, Microsoft.Web.WebView2.Core, which is not
        /// among the using directives at the top. It has no activator here.
        /// </summary>
        private void StaticInitializer_94_CoreWebView2() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.Web.WebView2.Core.CoreWebView2).TypeHandle);
        /// <summary>
        /// System.Uri is initialized here but has no activator, since it has no parameterless
        /// constructor.
        /// </summary>
        private void StaticInitializer_95_Uri() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Uri).TypeHandle);
        private void StaticInitializer_96_ForumPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.ForumPage).TypeHandle);
        private void StaticInitializer_97_FpsOverlayWindow() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.FpsOverlayWindow).TypeHandle);
        private void StaticInitializer_99_GameBananaPanel() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.GameBananaPanel).TypeHandle);
        private void StaticInitializer_100_ObservableCollection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Pages.GbCardModel>).TypeHandle);
        private void StaticInitializer_101_Collection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<global::RalmeMex.Pages.GbCardModel>).TypeHandle);
        /// <summary>
        /// GbCardModel gets only a static initializer, while its two collection types above get
        /// both an activator and a static initializer.
        /// </summary>
        private void StaticInitializer_102_GbCardModel() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.GbCardModel).TypeHandle);
        private void StaticInitializer_106_GameUpdatePage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.GameUpdatePage).TypeHandle);
        private void StaticInitializer_107_ObservableCollection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Pages.GameVersionSnapshotItem>).TypeHandle);
        private void StaticInitializer_108_Collection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<global::RalmeMex.Pages.GameVersionSnapshotItem>).TypeHandle);
        private void StaticInitializer_109_GameVersionSnapshotItem() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.GameVersionSnapshotItem).TypeHandle);
        /// <summary>
        /// This is the Models.Service type, not the Pages type on the line above, which has a
        /// similar name.
        /// </summary>
        private void StaticInitializer_110_GameVersionSnapshot() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Models.Service.GameVersionSnapshot).TypeHandle);
        private void StaticInitializer_111_ObservableCollection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Pages.GameVersionChangeItem>).TypeHandle);
        private void StaticInitializer_112_Collection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<global::RalmeMex.Pages.GameVersionChangeItem>).TypeHandle);
        /// <summary>
        /// GameVersionChangeItem ends the list and has both an activator and a static initializer.
        /// </summary>
        private void StaticInitializer_113_GameVersionChangeItem() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.GameVersionChangeItem).TypeHandle);
        #endregion
    }
}
