namespace RalmeMex.RalmeMex_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    internal partial class XamlTypeInfoProvider
    {

        private void set_81_InfoBar_IsIconVisible(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).IsIconVisible = (bool)Value;
        }

        private object get_82_InfoBar_TemplateSettings(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.InfoBar)instance).TemplateSettings;
        }

        private object get_83_NumberBox_Value(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Value;
        }

        private void set_83_NumberBox_Value(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Value = (double)Value;
        }

        private object get_84_NumberBox_Minimum(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Minimum;
        }

        private void set_84_NumberBox_Minimum(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Minimum = (double)Value;
        }

        private object get_85_NumberBox_Maximum(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Maximum;
        }

        private void set_85_NumberBox_Maximum(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Maximum = (double)Value;
        }

        private object get_86_NumberBox_SmallChange(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SmallChange;
        }

        private void set_86_NumberBox_SmallChange(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SmallChange = (double)Value;
        }

        private object get_87_NumberBox_AcceptsExpression(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).AcceptsExpression;
        }

        private void set_87_NumberBox_AcceptsExpression(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).AcceptsExpression = (bool)Value;
        }

        private object get_88_NumberBox_Description(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Description;
        }

        private void set_88_NumberBox_Description(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Description = Value;
        }

        private object get_89_NumberBox_Header(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Header;
        }

        private void set_89_NumberBox_Header(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Header = Value;
        }

        private object get_90_NumberBox_HeaderTemplate(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).HeaderTemplate;
        }

        private void set_90_NumberBox_HeaderTemplate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).HeaderTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }

        private object get_91_NumberBox_IsWrapEnabled(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).IsWrapEnabled;
        }

        private void set_91_NumberBox_IsWrapEnabled(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).IsWrapEnabled = (bool)Value;
        }

        private object get_92_NumberBox_LargeChange(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).LargeChange;
        }

        private void set_92_NumberBox_LargeChange(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).LargeChange = (double)Value;
        }

        private object get_93_NumberBox_NumberFormatter(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).NumberFormatter;
        }

        private void set_93_NumberBox_NumberFormatter(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).NumberFormatter = (global::Windows.Globalization.NumberFormatting.INumberFormatter2)Value;
        }

        private object get_94_NumberBox_PlaceholderText(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).PlaceholderText;
        }

        private void set_94_NumberBox_PlaceholderText(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).PlaceholderText = (string)Value;
        }

        private object get_95_NumberBox_PreventKeyboardDisplayOnProgrammaticFocus(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).PreventKeyboardDisplayOnProgrammaticFocus;
        }

        private void set_95_NumberBox_PreventKeyboardDisplayOnProgrammaticFocus(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).PreventKeyboardDisplayOnProgrammaticFocus = (bool)Value;
        }

        private object get_96_NumberBox_SelectionFlyout(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SelectionFlyout;
        }

        private void set_96_NumberBox_SelectionFlyout(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SelectionFlyout = (global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)Value;
        }

        private object get_97_NumberBox_SelectionHighlightColor(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SelectionHighlightColor;
        }

        private void set_97_NumberBox_SelectionHighlightColor(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SelectionHighlightColor = (global::Microsoft.UI.Xaml.Media.SolidColorBrush)Value;
        }

        private object get_98_NumberBox_SpinButtonPlacementMode(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SpinButtonPlacementMode;
        }

        private void set_98_NumberBox_SpinButtonPlacementMode(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).SpinButtonPlacementMode = (global::Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode)Value;
        }

        private object get_99_NumberBox_Text(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Text;
        }

        private void set_99_NumberBox_Text(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).Text = (string)Value;
        }

        private object get_100_NumberBox_TextReadingOrder(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).TextReadingOrder;
        }

        private void set_100_NumberBox_TextReadingOrder(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).TextReadingOrder = (global::Microsoft.UI.Xaml.TextReadingOrder)Value;
        }

        private object get_101_NumberBox_ValidationMode(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).ValidationMode;
        }

        private void set_101_NumberBox_ValidationMode(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.NumberBox)instance).ValidationMode = (global::Microsoft.UI.Xaml.Controls.NumberBoxValidationMode)Value;
        }

        private object get_102_ProgressRing_IsActive(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsActive;
        }

        private void set_102_ProgressRing_IsActive(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsActive = (bool)Value;
        }

        private object get_103_ProgressRing_IsIndeterminate(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsIndeterminate;
        }

        private void set_103_ProgressRing_IsIndeterminate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsIndeterminate = (bool)Value;
        }

        private object get_104_ProgressRing_Maximum(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Maximum;
        }

        private void set_104_ProgressRing_Maximum(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Maximum = (double)Value;
        }

        private object get_105_ProgressRing_Minimum(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Minimum;
        }

        private void set_105_ProgressRing_Minimum(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Minimum = (double)Value;
        }

        private object get_106_ProgressRing_TemplateSettings(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).TemplateSettings;
        }

        private object get_107_ProgressRing_Value(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Value;
        }

        private void set_107_ProgressRing_Value(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Value = (double)Value;
        }

        private object get_108_ChangelogDialog_CurrentItems(object instance)
        {
            return (object)((global::RalmeMex.Pages.ChangelogDialog)instance).CurrentItems;
        }

        private object get_109_ChangelogDialog_History(object instance)
        {
            return (object)((global::RalmeMex.Pages.ChangelogDialog)instance).History;
        }

        private object get_110_ChangelogHistoryEntry_VersionLabel(object instance)
        {
            return (object)((global::RalmeMex.Models.ChangelogHistoryEntry)instance).VersionLabel;
        }

        private void set_110_ChangelogHistoryEntry_VersionLabel(object instance, object Value)
        {
            ((global::RalmeMex.Models.ChangelogHistoryEntry)instance).VersionLabel = (string)Value;
        }

        private object get_111_ChangelogHistoryEntry_Date(object instance)
        {
            return (object)((global::RalmeMex.Models.ChangelogHistoryEntry)instance).Date;
        }

        private void set_111_ChangelogHistoryEntry_Date(object instance, object Value)
        {
            ((global::RalmeMex.Models.ChangelogHistoryEntry)instance).Date = (string)Value;
        }

        private object get_112_ChangelogHistoryEntry_Items(object instance)
        {
            return (object)((global::RalmeMex.Models.ChangelogHistoryEntry)instance).Items;
        }

        private void set_112_ChangelogHistoryEntry_Items(object instance, object Value)
        {
            ((global::RalmeMex.Models.ChangelogHistoryEntry)instance).Items = (global::System.Collections.Generic.IReadOnlyList<string>)Value;
        }

        private object get_113_ChangelogHistoryEntry_Summary(object instance)
        {
            return (object)((global::RalmeMex.Models.ChangelogHistoryEntry)instance).Summary;
        }

        private object get_114_ChangelogHistoryEntry_SourceLabel(object instance)
        {
            return (object)((global::RalmeMex.Models.ChangelogHistoryEntry)instance).SourceLabel;
        }

        private object get_115_BackgroundImagePositionControl_HorizontalOffset(object instance)
        {
            return (object)((global::RalmeMex.Pages.Controls.BackgroundImagePositionControl)instance).HorizontalOffset;
        }

        private object get_116_BackgroundImagePositionControl_VerticalOffset(object instance)
        {
            return (object)((global::RalmeMex.Pages.Controls.BackgroundImagePositionControl)instance).VerticalOffset;
        }

        private object get_117_DownloadGameDialog_Confirmed(object instance)
        {
            return (object)((global::RalmeMex.Pages.DownloadGameDialog)instance).Confirmed;
        }

        private object get_118_DownloadGameDialog_InstallPath(object instance)
        {
            return (object)((global::RalmeMex.Pages.DownloadGameDialog)instance).InstallPath;
        }

        private object get_119_DownloadGameDialog_GameVersion(object instance)
        {
            return (object)((global::RalmeMex.Pages.DownloadGameDialog)instance).GameVersion;
        }

        private object get_120_DownloadGameDialog_Region(object instance)
        {
            return (object)((global::RalmeMex.Pages.DownloadGameDialog)instance).Region;
        }

        private object get_121_DownloadGameDialog_ResourceReady(object instance)
        {
            return (object)((global::RalmeMex.Pages.DownloadGameDialog)instance).ResourceReady;
        }

        private object get_122_DownloadGameDialog_ResolvedVersion(object instance)
        {
            return (object)((global::RalmeMex.Pages.DownloadGameDialog)instance).ResolvedVersion;
        }

        private object get_123_DownloadGameDialog_SelectedVoices(object instance)
        {
            return (object)((global::RalmeMex.Pages.DownloadGameDialog)instance).SelectedVoices;
        }

        private object get_124_WebView2_CanGoBack(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.WebView2)instance).CanGoBack;
        }

        private void set_124_WebView2_CanGoBack(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.WebView2)instance).CanGoBack = (bool)Value;
        }

        private object get_125_WebView2_CanGoForward(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.WebView2)instance).CanGoForward;
        }

        private void set_125_WebView2_CanGoForward(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.WebView2)instance).CanGoForward = (bool)Value;
        }

        private object get_126_WebView2_CoreWebView2(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.WebView2)instance).CoreWebView2;
        }

        private object get_127_WebView2_DefaultBackgroundColor(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.WebView2)instance).DefaultBackgroundColor;
        }

        private void set_127_WebView2_DefaultBackgroundColor(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.WebView2)instance).DefaultBackgroundColor = (global::Windows.UI.Color)Value;
        }

        private object get_128_WebView2_Source(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.WebView2)instance).Source;
        }

        private void set_128_WebView2_Source(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.WebView2)instance).Source = (global::System.Uri)Value;
        }

        private object get_129_GameBananaPanel_Cards(object instance)
        {
            return (object)((global::RalmeMex.Pages.GameBananaPanel)instance).Cards;
        }

        private object get_130_GbCardModel_ModId(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).ModId;
        }

        private object get_131_GbCardModel_Name(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).Name;
        }

        private object get_132_GbCardModel_AuthorName(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).AuthorName;
        }

        private object get_133_GbCardModel_AuthorUri(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).AuthorUri;
        }

        private object get_134_GbCardModel_ProfileUri(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).ProfileUri;
        }

        private object get_135_GbCardModel_CategoryLabel(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).CategoryLabel;
        }

        private object get_136_GbCardModel_CategoryVisibility(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).CategoryVisibility;
        }

        private object get_137_GbCardModel_Adult(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).Adult;
        }

        private object get_138_GbCardModel_AdultVisibility(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).AdultVisibility;
        }

        private object get_139_GbCardModel_PreviewUrl(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).PreviewUrl;
        }

        private object get_140_GbCardModel_StatsLabel(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).StatsLabel;
        }

        private object get_141_GbCardModel_ShouldLoadPreview(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).ShouldLoadPreview;
        }

        private object get_142_GbCardModel_Installed(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).Installed;
        }

        private object get_143_GbCardModel_IsIdle(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).IsIdle;
        }

        private object get_144_GbCardModel_Enabled(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).Enabled;
        }

        private void set_144_GbCardModel_Enabled(object instance, object Value)
        {
            ((global::RalmeMex.Pages.GbCardModel)instance).Enabled = (bool)Value;
        }

        private object get_145_GbCardModel_Progress(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).Progress;
        }

        private object get_146_GbCardModel_ProgressVisibility(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).ProgressVisibility;
        }

        private object get_147_GbCardModel_StatusText(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).StatusText;
        }

        private object get_148_GbCardModel_PrimaryText(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).PrimaryText;
        }

        private object get_149_GbCardModel_PrimaryVisibility(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).PrimaryVisibility;
        }

        private object get_150_GbCardModel_RemoveVisibility(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).RemoveVisibility;
        }

        private object get_151_GbCardModel_PreviewImage(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).PreviewImage;
        }

        private object get_152_GbCardModel_PreviewVisibility(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).PreviewVisibility;
        }

        private object get_153_GbCardModel_AdultCoverVisibility(object instance)
        {
            return (object)((global::RalmeMex.Pages.GbCardModel)instance).AdultCoverVisibility;
        }

        private object get_154_GameUpdatePage_Snapshots(object instance)
        {
            return (object)((global::RalmeMex.Pages.GameUpdatePage)instance).Snapshots;
        }

        private object get_155_GameVersionSnapshotItem_Snapshot(object instance)
        {
            return (object)((global::RalmeMex.Pages.GameVersionSnapshotItem)instance).Snapshot;
        }

        private void set_155_GameVersionSnapshotItem_Snapshot(object instance, object Value)
        {
            ((global::RalmeMex.Pages.GameVersionSnapshotItem)instance).Snapshot = (global::RalmeMex.Models.Service.GameVersionSnapshot)Value;
        }

        private object get_156_GameVersionSnapshotItem_Version(object instance)
        {
            return (object)((global::RalmeMex.Pages.GameVersionSnapshotItem)instance).Version;
        }

        private void set_156_GameVersionSnapshotItem_Version(object instance, object Value)
        {
            ((global::RalmeMex.Pages.GameVersionSnapshotItem)instance).Version = (string)Value;
        }

        private object get_157_GameVersionSnapshotItem_SizeLabel(object instance)
        {
            return (object)((global::RalmeMex.Pages.GameVersionSnapshotItem)instance).SizeLabel;
        }

        private void set_157_GameVersionSnapshotItem_SizeLabel(object instance, object Value)
        {
            ((global::RalmeMex.Pages.GameVersionSnapshotItem)instance).SizeLabel = (string)Value;
        }

        private object get_158_GameVersionSnapshotItem_DetailLine(object instance)
        {
            return (object)((global::RalmeMex.Pages.GameVersionSnapshotItem)instance).DetailLine;
        }

        private void set_158_GameVersionSnapshotItem_DetailLine(object instance, object Value)
        {
            ((global::RalmeMex.Pages.GameVersionSnapshotItem)instance).DetailLine = (string)Value;
        }

        private object get_159_GameVersionSnapshotItem_IsHigherVersion(object instance)
        {
            return (object)((global::RalmeMex.Pages.GameVersionSnapshotItem)instance).IsHigherVersion;
        }

        private void set_159_GameVersionSnapshotItem_IsHigherVersion(object instance, object Value)
        {
            ((global::RalmeMex.Pages.GameVersionSnapshotItem)instance).IsHigherVersion = (bool)Value;
        }

        private object get_160_GameUpdatePage_PreviewChanges(object instance)
        {
            return (object)((global::RalmeMex.Pages.GameUpdatePage)instance).PreviewChanges;
        }

        private object get_161_GameVersionChangeItem_Path(object instance)
        {
            return (object)((global::RalmeMex.Pages.GameVersionChangeItem)instance).Path;
        }

        private void set_161_GameVersionChangeItem_Path(object instance, object Value)
        {
            ((global::RalmeMex.Pages.GameVersionChangeItem)instance).Path = (string)Value;
        }

        private object get_162_GameVersionChangeItem_SizeLabel(object instance)
        {
            return (object)((global::RalmeMex.Pages.GameVersionChangeItem)instance).SizeLabel;
        }

        private void set_162_GameVersionChangeItem_SizeLabel(object instance, object Value)
        {
            ((global::RalmeMex.Pages.GameVersionChangeItem)instance).SizeLabel = (string)Value;
        }

        private object get_163_GameVersionChangeItem_KindGlyph(object instance)
        {
            return (object)((global::RalmeMex.Pages.GameVersionChangeItem)instance).KindGlyph;
        }

        private void set_163_GameVersionChangeItem_KindGlyph(object instance, object Value)
        {
            ((global::RalmeMex.Pages.GameVersionChangeItem)instance).KindGlyph = (string)Value;
        }

        private object get_164_GameVersionChangeItem_KindBrush(object instance)
        {
            return (object)((global::RalmeMex.Pages.GameVersionChangeItem)instance).KindBrush;
        }

        private void set_164_GameVersionChangeItem_KindBrush(object instance, object Value)
        {
            ((global::RalmeMex.Pages.GameVersionChangeItem)instance).KindBrush = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }

        private object get_165_AnimatedIcon_Source(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.AnimatedIcon)instance).Source;
        }

        private void set_165_AnimatedIcon_Source(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.AnimatedIcon)instance).Source = (global::Microsoft.UI.Xaml.Controls.IAnimatedVisualSource2)Value;
        }

        private object get_166_AnimatedIcon_FallbackIconSource(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.AnimatedIcon)instance).FallbackIconSource;
        }

        private void set_166_AnimatedIcon_FallbackIconSource(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.AnimatedIcon)instance).FallbackIconSource = (global::Microsoft.UI.Xaml.Controls.IconSource)Value;
        }

        private object get_167_AnimatedIcon_MirroredWhenRightToLeft(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.AnimatedIcon)instance).MirroredWhenRightToLeft;
        }

        private void set_167_AnimatedIcon_MirroredWhenRightToLeft(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.AnimatedIcon)instance).MirroredWhenRightToLeft = (bool)Value;
        }

        private object get_168_AnimatedIcon_State(object instance)
        {
            return (object)global::Microsoft.UI.Xaml.Controls.AnimatedIcon.GetState((global::Microsoft.UI.Xaml.DependencyObject)instance);
        }

        private void set_168_AnimatedIcon_State(object instance, object Value)
        {
            global::Microsoft.UI.Xaml.Controls.AnimatedIcon.SetState((global::Microsoft.UI.Xaml.DependencyObject)instance, (string)Value);
        }

        private object get_169_AnimatedSettingsVisualSource_Markers(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.AnimatedVisuals.AnimatedSettingsVisualSource)instance).Markers;
        }

        private object get_170_HomePage_ActivityNotices(object instance)
        {
            return (object)((global::RalmeMex.Pages.HomePage)instance).ActivityNotices;
        }

        private object get_171_HomeNoticeItem_Tag(object instance)
        {
            return (object)((global::RalmeMex.Pages.HomeNoticeItem)instance).Tag;
        }

        private object get_172_HomeNoticeItem_Title(object instance)
        {
            return (object)((global::RalmeMex.Pages.HomeNoticeItem)instance).Title;
        }

        private object get_173_HomeNoticeItem_Date(object instance)
        {
            return (object)((global::RalmeMex.Pages.HomeNoticeItem)instance).Date;
        }

        private object get_174_HomeNoticeItem_Url(object instance)
        {
            return (object)((global::RalmeMex.Pages.HomeNoticeItem)instance).Url;
        }

        private object get_175_HomeNoticeItem_Cover(object instance)
        {
            return (object)((global::RalmeMex.Pages.HomeNoticeItem)instance).Cover;
        }

        private object get_176_HomeNoticeItem_PositionLabel(object instance)
        {
            return (object)((global::RalmeMex.Pages.HomeNoticeItem)instance).PositionLabel;
        }

        private object get_177_HomeNoticeItem_CoverLabel(object instance)
        {
            return (object)((global::RalmeMex.Pages.HomeNoticeItem)instance).CoverLabel;
        }

        private object get_178_HomePage_AnnouncementNotices(object instance)
        {
            return (object)((global::RalmeMex.Pages.HomePage)instance).AnnouncementNotices;
        }

        private object get_179_HomePage_NewsNotices(object instance)
        {
            return (object)((global::RalmeMex.Pages.HomePage)instance).NewsNotices;
        }

        private object get_180_RadioButtons_Items(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).Items;
        }

        private object get_181_RadioButtons_MaxColumns(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).MaxColumns;
        }

        private void set_181_RadioButtons_MaxColumns(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).MaxColumns = (int)Value;
        }

        private object get_182_RadioButtons_Header(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).Header;
        }

        private void set_182_RadioButtons_Header(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).Header = Value;
        }

        private object get_183_RadioButtons_HeaderTemplate(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).HeaderTemplate;
        }

        private void set_183_RadioButtons_HeaderTemplate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).HeaderTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }

        private object get_184_RadioButtons_ItemTemplate(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).ItemTemplate;
        }

        private void set_184_RadioButtons_ItemTemplate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).ItemTemplate = Value;
        }

        private object get_185_RadioButtons_ItemsSource(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).ItemsSource;
        }

        private void set_185_RadioButtons_ItemsSource(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).ItemsSource = Value;
        }

        private object get_186_RadioButtons_SelectedIndex(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).SelectedIndex;
        }

        private void set_186_RadioButtons_SelectedIndex(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).SelectedIndex = (int)Value;
        }

        private object get_187_RadioButtons_SelectedItem(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).SelectedItem;
        }

        private void set_187_RadioButtons_SelectedItem(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.RadioButtons)instance).SelectedItem = Value;
        }

        private object get_188_LicenseDetailsDialog_LicenseInvalid(object instance)
        {
            return (object)((global::RalmeMex.Pages.LicenseDetailsDialog)instance).LicenseInvalid;
        }

        private object get_189_LicenseDialog_Succeeded(object instance)
        {
            return (object)((global::RalmeMex.Pages.LicenseDialog)instance).Succeeded;
        }

        private object get_190_MacroMarketPage_Cards(object instance)
        {
            return (object)((global::RalmeMex.Pages.MacroMarketPage)instance).Cards;
        }

        private object get_191_MacroCardModel_Id(object instance)
        {
            return (object)((global::RalmeMex.Pages.MacroCardModel)instance).Id;
        }

        private void set_191_MacroCardModel_Id(object instance, object Value)
        {
            ((global::RalmeMex.Pages.MacroCardModel)instance).Id = (string)Value;
        }

        private object get_192_MacroCardModel_Name(object instance)
        {
            return (object)((global::RalmeMex.Pages.MacroCardModel)instance).Name;
        }

        private void set_192_MacroCardModel_Name(object instance, object Value)
        {
            ((global::RalmeMex.Pages.MacroCardModel)instance).Name = (string)Value;
        }

        private object get_193_MacroCardModel_Summary(object instance)
        {
            return (object)((global::RalmeMex.Pages.MacroCardModel)instance).Summary;
        }

        private void set_193_MacroCardModel_Summary(object instance, object Value)
        {
            ((global::RalmeMex.Pages.MacroCardModel)instance).Summary = (string)Value;
        }

        private object get_194_MacroCardModel_Script(object instance)
        {
            return (object)((global::RalmeMex.Pages.MacroCardModel)instance).Script;
        }

        private void set_194_MacroCardModel_Script(object instance, object Value)
        {
            ((global::RalmeMex.Pages.MacroCardModel)instance).Script = (string)Value;
        }

        private object get_195_MacroCardModel_Author(object instance)
        {
            return (object)((global::RalmeMex.Pages.MacroCardModel)instance).Author;
        }

        private void set_195_MacroCardModel_Author(object instance, object Value)
        {
            ((global::RalmeMex.Pages.MacroCardModel)instance).Author = (string)Value;
        }

        private object get_196_MacroCardModel_Date(object instance)
        {
            return (object)((global::RalmeMex.Pages.MacroCardModel)instance).Date;
        }

        private void set_196_MacroCardModel_Date(object instance, object Value)
        {
            ((global::RalmeMex.Pages.MacroCardModel)instance).Date = (string)Value;
        }

        private object get_197_MacroCardModel_AuthorLabel(object instance)
        {
            return (object)((global::RalmeMex.Pages.MacroCardModel)instance).AuthorLabel;
        }

        private object get_198_MacroCardModel_ScriptPreview(object instance)
        {
            return (object)((global::RalmeMex.Pages.MacroCardModel)instance).ScriptPreview;
        }

        private object get_199_ItemsRepeater_ItemTemplate(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemTemplate;
        }

        private void set_199_ItemsRepeater_ItemTemplate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemTemplate = Value;
        }

        private object get_200_ItemsRepeater_Layout(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).Layout;
        }

        private void set_200_ItemsRepeater_Layout(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).Layout = (global::Microsoft.UI.Xaml.Controls.Layout)Value;
        }
    };
}
