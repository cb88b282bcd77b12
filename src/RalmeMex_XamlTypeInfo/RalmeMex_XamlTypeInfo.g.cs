#pragma warning disable 1591

namespace RalmeMex.RalmeMex_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private void StaticInitializer_115_AnimatedIcon() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.AnimatedIcon).TypeHandle);
        private void StaticInitializer_116_IAnimatedVisualSource2() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.IAnimatedVisualSource2).TypeHandle);
        private void StaticInitializer_117_AnimatedSettingsVisualSource() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.AnimatedVisuals.AnimatedSettingsVisualSource).TypeHandle);
        private void StaticInitializer_118_IReadOnlyDictionary() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IReadOnlyDictionary<string, double>).TypeHandle);
        private void StaticInitializer_119_HomePage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.HomePage).TypeHandle);
        private void StaticInitializer_120_ObservableCollection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Pages.HomeNoticeItem>).TypeHandle);
        private void StaticInitializer_121_Collection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<global::RalmeMex.Pages.HomeNoticeItem>).TypeHandle);
        private void StaticInitializer_122_HomeNoticeItem() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.HomeNoticeItem).TypeHandle);
        private void StaticInitializer_123_RadioButtons() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.RadioButtons).TypeHandle);
        private void StaticInitializer_124_HomeSettingDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.HomeSettingDialog).TypeHandle);
        private void StaticInitializer_125_DalnolixCompatibilityDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.DalnolixCompatibilityDialog).TypeHandle);
        private void StaticInitializer_126_LaunchErrorDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.LaunchErrorDialog).TypeHandle);
        private void StaticInitializer_127_LdiffRollbackDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.LdiffRollbackDialog).TypeHandle);
        private void StaticInitializer_128_LdiffUpdateDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.LdiffUpdateDialog).TypeHandle);
        private void StaticInitializer_129_LicenseDetailsDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.LicenseDetailsDialog).TypeHandle);
        private void StaticInitializer_130_LicenseDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.LicenseDialog).TypeHandle);
        private void StaticInitializer_131_LoginWindow() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.LoginWindow).TypeHandle);
        private void StaticInitializer_132_MacroMarketPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.MacroMarketPage).TypeHandle);
        private void StaticInitializer_133_ObservableCollection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Pages.MacroCardModel>).TypeHandle);
        private void StaticInitializer_134_Collection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<global::RalmeMex.Pages.MacroCardModel>).TypeHandle);
        private void StaticInitializer_135_MacroCardModel() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.MacroCardModel).TypeHandle);
        private void StaticInitializer_136_ItemsRepeater() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ItemsRepeater).TypeHandle);
        private void StaticInitializer_137_Layout() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.Layout).TypeHandle);
        private void StaticInitializer_138_ItemCollectionTransitionProvider() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ItemCollectionTransitionProvider).TypeHandle);
        private void StaticInitializer_139_ItemsSourceView() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ItemsSourceView).TypeHandle);
        private void StaticInitializer_140_UniformGridLayout() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.UniformGridLayout).TypeHandle);
        private void StaticInitializer_141_VirtualizingLayout() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.VirtualizingLayout).TypeHandle);
        private void StaticInitializer_142_UniformGridLayoutItemsStretch() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.UniformGridLayoutItemsStretch).TypeHandle);
        private void StaticInitializer_143_UniformGridLayoutItemsJustification() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.UniformGridLayoutItemsJustification).TypeHandle);
        private void StaticInitializer_145_IndexBasedLayoutOrientation() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.IndexBasedLayoutOrientation).TypeHandle);
        private void StaticInitializer_146_MarketPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.MarketPage).TypeHandle);
        private void StaticInitializer_147_ObservableCollection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Pages.MarketCardModel>).TypeHandle);
        private void StaticInitializer_148_Collection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<global::RalmeMex.Pages.MarketCardModel>).TypeHandle);
        private void StaticInitializer_149_MarketCardModel() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.MarketCardModel).TypeHandle);
        private void StaticInitializer_150_ModMarketPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.ModMarketPage).TypeHandle);
        private void StaticInitializer_151_ModOverlayWindow() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.ModOverlayWindow).TypeHandle);
        private void StaticInitializer_152_ModPublishDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.ModPublishDialog).TypeHandle);
        private void StaticInitializer_153_NoticeDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.NoticeDialog).TypeHandle);
        private void StaticInitializer_154_PluginPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.PluginPage).TypeHandle);
        private void StaticInitializer_155_QaPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.QaPage).TypeHandle);
        private void StaticInitializer_156_ObservableCollection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<global::RalmeMex.Models.QaGroup>).TypeHandle);
        private void StaticInitializer_157_Collection() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<global::RalmeMex.Models.QaGroup>).TypeHandle);
        private void StaticInitializer_158_QaGroup() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Models.QaGroup).TypeHandle);
        private void StaticInitializer_159_IReadOnlyList() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IReadOnlyList<global::RalmeMex.Models.QaItem>).TypeHandle);
        private void StaticInitializer_160_ServerSwitchCompleteDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.ServerSwitchCompleteDialog).TypeHandle);
        private void StaticInitializer_161_ServerSwitchPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.ServerSwitchPage).TypeHandle);
        private void StaticInitializer_162_AboutSettingPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.AboutSettingPage).TypeHandle);
        private void StaticInitializer_163_AchievementPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.AchievementPage).TypeHandle);
        private void StaticInitializer_164_AdvancedSettingPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.AdvancedSettingPage).TypeHandle);
        private void StaticInitializer_165_AppearanceSettingPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.AppearanceSettingPage).TypeHandle);
        private void StaticInitializer_166_DeveloperSettingPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.DeveloperSettingPage).TypeHandle);
        private void StaticInitializer_167_DocumentSettingPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.DocumentSettingPage).TypeHandle);
        private void StaticInitializer_168_EasterEggPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.EasterEggPage).TypeHandle);
        private void StaticInitializer_169_GameSettingPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.GameSettingPage).TypeHandle);
        private void StaticInitializer_170_GeneralSettingPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.GeneralSettingPage).TypeHandle);
        private void StaticInitializer_171_LaunchSettingPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.LaunchSettingPage).TypeHandle);
        private void StaticInitializer_172_NoticeSettingPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.NoticeSettingPage).TypeHandle);
        private void StaticInitializer_173_ScreenshotSettingPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.ScreenshotSettingPage).TypeHandle);
        private void StaticInitializer_174_ServiceStatusPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.ServiceStatusPage).TypeHandle);
        private void StaticInitializer_175_SponsorSettingPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.SponsorSettingPage).TypeHandle);
        private void StaticInitializer_176_StorageSettingPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingPages.StorageSettingPage).TypeHandle);
        private void StaticInitializer_177_NavigationViewItemHeader() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItemHeader).TypeHandle);
        private void StaticInitializer_178_SettingsPage() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SettingsPage).TypeHandle);
        private void StaticInitializer_179_SponsorCard() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SponsorCard).TypeHandle);
        private void StaticInitializer_180_SponsorDialog() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SponsorDialog).TypeHandle);
        private void StaticInitializer_181_SponsorTopmostWindow() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RalmeMex.Pages.SponsorTopmostWindow).TypeHandle);
        private void StaticInitializer_183_TaskbarIcon() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::H.NotifyIcon.TaskbarIcon).TypeHandle);
        private void StaticInitializer_184_TrayIcon() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::H.NotifyIcon.Core.TrayIcon).TypeHandle);
        private void StaticInitializer_185_PopupActivationMode() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::H.NotifyIcon.Core.PopupActivationMode).TypeHandle);
        private void StaticInitializer_186_ContextMenuMode() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::H.NotifyIcon.ContextMenuMode).TypeHandle);
        private void StaticInitializer_189_Guid() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Guid).TypeHandle);
        private void StaticInitializer_190_Icon() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Drawing.Icon).TypeHandle);
        private void StaticInitializer_191_MarshalByRefObject() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.MarshalByRefObject).TypeHandle);
        private void StaticInitializer_193_SystemTrayWindow() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::SystemTrayWindow).TypeHandle);
        private void StaticInitializer_194_TreeViewNode() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.TreeViewNode).TypeHandle);
        private void StaticInitializer_195_IList() => global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Controls.TreeViewNode>).TypeHandle);
        private void MapAdd_0_XamlControlsResources(object instance, object key, object item)
        {
            global::System.Collections.Generic.IDictionary<object, object> collection = (global::System.Collections.Generic.IDictionary<object, object>)instance;
            collection.Add(key, item);
        }
        private void VectorAdd_21_IList(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<object> collection = (global::System.Collections.Generic.ICollection<object>)instance;
            collection.Add(item);
        }
        private void VectorAdd_72_ObservableCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<string> collection = (global::System.Collections.Generic.ICollection<string>)instance;
            collection.Add((string)item);
        }
        private void VectorAdd_73_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<string> collection = (global::System.Collections.Generic.ICollection<string>)instance;
            collection.Add((string)item);
        }
        private void VectorAdd_74_ObservableCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Models.ChangelogHistoryEntry> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Models.ChangelogHistoryEntry>)instance;
            collection.Add((global::RalmeMex.Models.ChangelogHistoryEntry)item);
        }
        private void VectorAdd_75_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Models.ChangelogHistoryEntry> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Models.ChangelogHistoryEntry>)instance;
            collection.Add((global::RalmeMex.Models.ChangelogHistoryEntry)item);
        }
        private void VectorAdd_100_ObservableCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.GbCardModel> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.GbCardModel>)instance;
            collection.Add((global::RalmeMex.Pages.GbCardModel)item);
        }
        private void VectorAdd_101_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.GbCardModel> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.GbCardModel>)instance;
            collection.Add((global::RalmeMex.Pages.GbCardModel)item);
        }
        private void VectorAdd_107_ObservableCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.GameVersionSnapshotItem> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.GameVersionSnapshotItem>)instance;
            collection.Add((global::RalmeMex.Pages.GameVersionSnapshotItem)item);
        }
        private void VectorAdd_108_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.GameVersionSnapshotItem> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.GameVersionSnapshotItem>)instance;
            collection.Add((global::RalmeMex.Pages.GameVersionSnapshotItem)item);
        }
        private void VectorAdd_111_ObservableCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.GameVersionChangeItem> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.GameVersionChangeItem>)instance;
            collection.Add((global::RalmeMex.Pages.GameVersionChangeItem)item);
        }
        private void VectorAdd_112_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.GameVersionChangeItem> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.GameVersionChangeItem>)instance;
            collection.Add((global::RalmeMex.Pages.GameVersionChangeItem)item);
        }
        private void VectorAdd_120_ObservableCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.HomeNoticeItem> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.HomeNoticeItem>)instance;
            collection.Add((global::RalmeMex.Pages.HomeNoticeItem)item);
        }
        private void VectorAdd_121_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.HomeNoticeItem> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.HomeNoticeItem>)instance;
            collection.Add((global::RalmeMex.Pages.HomeNoticeItem)item);
        }
        private void VectorAdd_133_ObservableCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.MacroCardModel> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.MacroCardModel>)instance;
            collection.Add((global::RalmeMex.Pages.MacroCardModel)item);
        }
        private void VectorAdd_134_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.MacroCardModel> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.MacroCardModel>)instance;
            collection.Add((global::RalmeMex.Pages.MacroCardModel)item);
        }
        private void VectorAdd_147_ObservableCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.MarketCardModel> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.MarketCardModel>)instance;
            collection.Add((global::RalmeMex.Pages.MarketCardModel)item);
        }
        private void VectorAdd_148_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.MarketCardModel> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Pages.MarketCardModel>)instance;
            collection.Add((global::RalmeMex.Pages.MarketCardModel)item);
        }
        private void VectorAdd_156_ObservableCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Models.QaGroup> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Models.QaGroup>)instance;
            collection.Add((global::RalmeMex.Models.QaGroup)item);
        }
        private void VectorAdd_157_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::RalmeMex.Models.QaGroup> collection = (global::System.Collections.Generic.ICollection<global::RalmeMex.Models.QaGroup>)instance;
            collection.Add((global::RalmeMex.Models.QaGroup)item);
        }
        private void VectorAdd_195_IList(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.TreeViewNode> collection = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.TreeViewNode>)instance;
            collection.Add((global::Microsoft.UI.Xaml.Controls.TreeViewNode)item);
        }
    }
}

#pragma warning restore 1591
