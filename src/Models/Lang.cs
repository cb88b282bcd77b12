using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace RalmeMex.Models;

/// <summary>
/// 程序的文本表：每个属性读取 Lang.resx 里同名的一条文本。
/// </summary>
public class Lang
{
    private static ResourceManager? resourceMan;

    internal Lang()
    {
    }

    /// <summary>
    /// Created on first use, with the base name the SDK gives the embedded Lang.resx.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager
    {
        get
        {
            if (resourceMan is null)
            {
                resourceMan = new ResourceManager("RalmeMex.Models.Lang", typeof(Lang).Assembly);
            }
            return resourceMan;
        }
    }

    /// <summary>
    /// Null means every lookup uses the current UI culture.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo? Culture { get; set; }

    /// <summary>
    /// 游戏目录读取失败时给用户看的说明，每个 <see cref="GameInstallationIssue"/> 一条。
    /// </summary>
    internal static string GameInstallationIssueMessage(GameInstallationIssue issue) => issue switch
    {
        GameInstallationIssue.DirectoryMissing => GameInstallationIssue_DirectoryMissing,
        GameInstallationIssue.SelectedDirectoryInvalid => GameInstallationIssue_SelectedDirectoryInvalid,
        GameInstallationIssue.MixedEntrypoints => GameInstallationIssue_MixedEntrypoints,
        GameInstallationIssue.MetadataMissing => GameInstallationIssue_MetadataMissing,
        GameInstallationIssue.MetadataInvalid => GameInstallationIssue_MetadataInvalid,
        GameInstallationIssue.MetadataUnreadable => GameInstallationIssue_MetadataUnreadable,
        GameInstallationIssue.RegionUnknown => GameInstallationIssue_RegionUnknown,
        GameInstallationIssue.RegionMismatch => GameInstallationIssue_RegionMismatch,
        GameInstallationIssue.VersionMissing => GameInstallationIssue_VersionMissing,
        _ => throw new ArgumentOutOfRangeException(nameof(issue), issue, null),
    };

    public static string AboutSettingPage_AppDescription => ResourceManager.GetString("AboutSettingPage_AppDescription", Culture)!;
    public static string AboutSettingPage_AppName => ResourceManager.GetString("AboutSettingPage_AppName", Culture)!;
    public static string AboutSettingPage_Checking => ResourceManager.GetString("AboutSettingPage_Checking", Culture)!;
    public static string AboutSettingPage_CheckUpdate => ResourceManager.GetString("AboutSettingPage_CheckUpdate", Culture)!;
    public static string AboutSettingPage_CurrentVersion => ResourceManager.GetString("AboutSettingPage_CurrentVersion", Culture)!;
    public static string AboutSettingPage_ProjectHomepage => ResourceManager.GetString("AboutSettingPage_ProjectHomepage", Culture)!;
    public static string AboutSettingPage_RelatedLinks => ResourceManager.GetString("AboutSettingPage_RelatedLinks", Culture)!;
    public static string AppUpdate_Close => ResourceManager.GetString("AppUpdate_Close", Culture)!;
    public static string BetaPlanApply => ResourceManager.GetString("BetaPlanApply", Culture)!;
    public static string BetaPlanApproved => ResourceManager.GetString("BetaPlanApproved", Culture)!;
    public static string BetaPlanApprovedHint => ResourceManager.GetString("BetaPlanApprovedHint", Culture)!;
    public static string BetaPlanDesc => ResourceManager.GetString("BetaPlanDesc", Culture)!;
    public static string BetaPlanNeedLogin => ResourceManager.GetString("BetaPlanNeedLogin", Culture)!;
    public static string BetaPlanNone => ResourceManager.GetString("BetaPlanNone", Culture)!;
    public static string BetaPlanNoteEmpty => ResourceManager.GetString("BetaPlanNoteEmpty", Culture)!;
    public static string BetaPlanPending => ResourceManager.GetString("BetaPlanPending", Culture)!;
    public static string BetaPlanPendingHint => ResourceManager.GetString("BetaPlanPendingHint", Culture)!;
    public static string BetaPlanReasonLabel => ResourceManager.GetString("BetaPlanReasonLabel", Culture)!;
    public static string BetaPlanReasonPlaceholder => ResourceManager.GetString("BetaPlanReasonPlaceholder", Culture)!;
    public static string BetaPlanRejected => ResourceManager.GetString("BetaPlanRejected", Culture)!;
    public static string BetaPlanRejectedHint => ResourceManager.GetString("BetaPlanRejectedHint", Culture)!;
    public static string BetaPlanSection => ResourceManager.GetString("BetaPlanSection", Culture)!;
    public static string BetaPlanStatus => ResourceManager.GetString("BetaPlanStatus", Culture)!;
    public static string BetaPlanSubmit => ResourceManager.GetString("BetaPlanSubmit", Culture)!;
    public static string BetaPlanTitleLabel => ResourceManager.GetString("BetaPlanTitleLabel", Culture)!;
    public static string BetaPlanTitlePlaceholder => ResourceManager.GetString("BetaPlanTitlePlaceholder", Culture)!;
    public static string BetaPlanTooShort => ResourceManager.GetString("BetaPlanTooShort", Culture)!;
    public static string Changelog_CurrentUpdate => ResourceManager.GetString("Changelog_CurrentUpdate", Culture)!;
    public static string Changelog_Dismiss => ResourceManager.GetString("Changelog_Dismiss", Culture)!;
    public static string Changelog_EntryCount => ResourceManager.GetString("Changelog_EntryCount", Culture)!;
    public static string Changelog_History => ResourceManager.GetString("Changelog_History", Culture)!;
    public static string Changelog_HistoryHint => ResourceManager.GetString("Changelog_HistoryHint", Culture)!;
    public static string Changelog_LoadFailed => ResourceManager.GetString("Changelog_LoadFailed", Culture)!;
    public static string Changelog_Loading => ResourceManager.GetString("Changelog_Loading", Culture)!;
    public static string Changelog_Open => ResourceManager.GetString("Changelog_Open", Culture)!;
    public static string Changelog_Title => ResourceManager.GetString("Changelog_Title", Culture)!;
    public static string Cloud_Entry => ResourceManager.GetString("Cloud_Entry", Culture)!;
    public static string Diag_Fix => ResourceManager.GetString("Diag_Fix", Culture)!;
    public static string Diag_FixAll => ResourceManager.GetString("Diag_FixAll", Culture)!;
    public static string Diag_FixAllBusy => ResourceManager.GetString("Diag_FixAllBusy", Culture)!;
    public static string Diag_FixAllDone => ResourceManager.GetString("Diag_FixAllDone", Culture)!;
    public static string Diag_FixAllNothing => ResourceManager.GetString("Diag_FixAllNothing", Culture)!;
    public static string Diag_FixedOne => ResourceManager.GetString("Diag_FixedOne", Culture)!;
    public static string Diag_FixFailed => ResourceManager.GetString("Diag_FixFailed", Culture)!;
    public static string Diag_GoFix => ResourceManager.GetString("Diag_GoFix", Culture)!;
    public static string Diag_GroupFiles => ResourceManager.GetString("Diag_GroupFiles", Culture)!;
    public static string Diag_GroupNetwork => ResourceManager.GetString("Diag_GroupNetwork", Culture)!;
    public static string Diag_GroupSecurity => ResourceManager.GetString("Diag_GroupSecurity", Culture)!;
    public static string Diag_GroupSystem => ResourceManager.GetString("Diag_GroupSystem", Culture)!;
    public static string Diag_LastScan => ResourceManager.GetString("Diag_LastScan", Culture)!;
    public static string Diag_NeedsRestart => ResourceManager.GetString("Diag_NeedsRestart", Culture)!;
    public static string Diag_Progress => ResourceManager.GetString("Diag_Progress", Culture)!;
    public static string Diag_Scan => ResourceManager.GetString("Diag_Scan", Culture)!;
    public static string Diag_Scanning => ResourceManager.GetString("Diag_Scanning", Culture)!;
    public static string Diag_SummaryLineFull => ResourceManager.GetString("Diag_SummaryLineFull", Culture)!;
    public static string DiagPage_Subtitle => ResourceManager.GetString("DiagPage_Subtitle", Culture)!;
    public static string DiagPage_Title => ResourceManager.GetString("DiagPage_Title", Culture)!;
    public static string GameInstallationIssue_DirectoryMissing => ResourceManager.GetString("GameInstallationIssue_DirectoryMissing", Culture)!;
    public static string GameInstallationIssue_MetadataInvalid => ResourceManager.GetString("GameInstallationIssue_MetadataInvalid", Culture)!;
    public static string GameInstallationIssue_MetadataMissing => ResourceManager.GetString("GameInstallationIssue_MetadataMissing", Culture)!;
    public static string GameInstallationIssue_MetadataUnreadable => ResourceManager.GetString("GameInstallationIssue_MetadataUnreadable", Culture)!;
    public static string GameInstallationIssue_MixedEntrypoints => ResourceManager.GetString("GameInstallationIssue_MixedEntrypoints", Culture)!;
    public static string GameInstallationIssue_RegionMismatch => ResourceManager.GetString("GameInstallationIssue_RegionMismatch", Culture)!;
    public static string GameInstallationIssue_RegionUnknown => ResourceManager.GetString("GameInstallationIssue_RegionUnknown", Culture)!;
    public static string GameInstallationIssue_SelectedDirectoryInvalid => ResourceManager.GetString("GameInstallationIssue_SelectedDirectoryInvalid", Culture)!;
    public static string GameInstallationIssue_VersionMissing => ResourceManager.GetString("GameInstallationIssue_VersionMissing", Culture)!;
    public static string GameSettingPage_Available => ResourceManager.GetString("GameSettingPage_Available", Culture)!;
    public static string GameSettingPage_CheckFailed => ResourceManager.GetString("GameSettingPage_CheckFailed", Culture)!;
    public static string GameSettingPage_Checking => ResourceManager.GetString("GameSettingPage_Checking", Culture)!;
    public static string GameSettingPage_CurrentVersion => ResourceManager.GetString("GameSettingPage_CurrentVersion", Culture)!;
    public static string GameSettingPage_FpsByTool => ResourceManager.GetString("GameSettingPage_FpsByTool", Culture)!;
    public static string GameSettingPage_FpsByUnlocker => ResourceManager.GetString("GameSettingPage_FpsByUnlocker", Culture)!;
    public static string GameSettingPage_FpsGoMarket => ResourceManager.GetString("GameSettingPage_FpsGoMarket", Culture)!;
    public static string GameSettingPage_FpsHint => ResourceManager.GetString("GameSettingPage_FpsHint", Culture)!;
    public static string GameSettingPage_FpsLimit => ResourceManager.GetString("GameSettingPage_FpsLimit", Culture)!;
    public static string GameSettingPage_FpsMissing => ResourceManager.GetString("GameSettingPage_FpsMissing", Culture)!;
    public static string GameSettingPage_FpsSaved => ResourceManager.GetString("GameSettingPage_FpsSaved", Culture)!;
    public static string GameSettingPage_FpsShow => ResourceManager.GetString("GameSettingPage_FpsShow", Culture)!;
    public static string GameSettingPage_FpsStill60 => ResourceManager.GetString("GameSettingPage_FpsStill60", Culture)!;
    public static string GameSettingPage_FpsTitle => ResourceManager.GetString("GameSettingPage_FpsTitle", Culture)!;
    public static string GameSettingPage_FpsUnlimited => ResourceManager.GetString("GameSettingPage_FpsUnlimited", Culture)!;
    public static string GameSettingPage_LatestVersion => ResourceManager.GetString("GameSettingPage_LatestVersion", Culture)!;
    public static string GameSettingPage_NoPath => ResourceManager.GetString("GameSettingPage_NoPath", Culture)!;
    public static string GameSettingPage_PathHint => ResourceManager.GetString("GameSettingPage_PathHint", Culture)!;
    public static string GameSettingPage_PathMissing => ResourceManager.GetString("GameSettingPage_PathMissing", Culture)!;
    public static string GameSettingPage_PathTitle => ResourceManager.GetString("GameSettingPage_PathTitle", Culture)!;
    public static string GameSettingPage_Recheck => ResourceManager.GetString("GameSettingPage_Recheck", Culture)!;
    public static string GameSettingPage_UpdateTo => ResourceManager.GetString("GameSettingPage_UpdateTo", Culture)!;
    public static string GameSettingPage_UpToDate => ResourceManager.GetString("GameSettingPage_UpToDate", Culture)!;
    public static string GameSettingPage_VersionHint => ResourceManager.GetString("GameSettingPage_VersionHint", Culture)!;
    public static string GameSettingPage_VersionTitle => ResourceManager.GetString("GameSettingPage_VersionTitle", Culture)!;
    public static string GameUpdate_ArchiveSummary => ResourceManager.GetString("GameUpdate_ArchiveSummary", Culture)!;
    public static string GameUpdate_ArchiveUsage => ResourceManager.GetString("GameUpdate_ArchiveUsage", Culture)!;
    public static string GameUpdate_AvailableBadge => ResourceManager.GetString("GameUpdate_AvailableBadge", Culture)!;
    public static string GameUpdate_BrokenChain => ResourceManager.GetString("GameUpdate_BrokenChain", Culture)!;
    public static string GameUpdate_Checking => ResourceManager.GetString("GameUpdate_Checking", Culture)!;
    public static string GameUpdate_Clear => ResourceManager.GetString("GameUpdate_Clear", Culture)!;
    public static string GameUpdate_ClearConfirmBody => ResourceManager.GetString("GameUpdate_ClearConfirmBody", Culture)!;
    public static string GameUpdate_ClearConfirmTitle => ResourceManager.GetString("GameUpdate_ClearConfirmTitle", Culture)!;
    public static string GameUpdate_Cleared => ResourceManager.GetString("GameUpdate_Cleared", Culture)!;
    public static string GameUpdate_Compare => ResourceManager.GetString("GameUpdate_Compare", Culture)!;
    public static string GameUpdate_CompareFailed => ResourceManager.GetString("GameUpdate_CompareFailed", Culture)!;
    public static string GameUpdate_CurrentSection => ResourceManager.GetString("GameUpdate_CurrentSection", Culture)!;
    public static string GameUpdate_CurrentVersion => ResourceManager.GetString("GameUpdate_CurrentVersion", Culture)!;
    public static string GameUpdate_DalnolixBlockBody => ResourceManager.GetString("GameUpdate_DalnolixBlockBody", Culture)!;
    public static string GameUpdate_DalnolixBlockBodyUnknown => ResourceManager.GetString("GameUpdate_DalnolixBlockBodyUnknown", Culture)!;
    public static string GameUpdate_DalnolixBlockCancel => ResourceManager.GetString("GameUpdate_DalnolixBlockCancel", Culture)!;
    public static string GameUpdate_DalnolixBlockContinue => ResourceManager.GetString("GameUpdate_DalnolixBlockContinue", Culture)!;
    public static string GameUpdate_DalnolixBlockTitle => ResourceManager.GetString("GameUpdate_DalnolixBlockTitle", Culture)!;
    public static string GameUpdate_DalnolixNotice => ResourceManager.GetString("GameUpdate_DalnolixNotice", Culture)!;
    public static string GameUpdate_DalnolixNoticeUnknown => ResourceManager.GetString("GameUpdate_DalnolixNoticeUnknown", Culture)!;
    public static string GameUpdate_DeleteChip => ResourceManager.GetString("GameUpdate_DeleteChip", Culture)!;
    public static string GameUpdate_Empty => ResourceManager.GetString("GameUpdate_Empty", Culture)!;
    public static string GameUpdate_EmptyHint => ResourceManager.GetString("GameUpdate_EmptyHint", Culture)!;
    public static string GameUpdate_GameRunning => ResourceManager.GetString("GameUpdate_GameRunning", Culture)!;
    public static string GameUpdate_InstallPath => ResourceManager.GetString("GameUpdate_InstallPath", Culture)!;
    public static string GameUpdate_MoreChanges => ResourceManager.GetString("GameUpdate_MoreChanges", Culture)!;
    public static string GameUpdate_NoArchive => ResourceManager.GetString("GameUpdate_NoArchive", Culture)!;
    public static string GameUpdate_NoInstall => ResourceManager.GetString("GameUpdate_NoInstall", Culture)!;
    public static string GameUpdate_NoInstallShort => ResourceManager.GetString("GameUpdate_NoInstallShort", Culture)!;
    public static string GameUpdate_NoPatchForCurrent => ResourceManager.GetString("GameUpdate_NoPatchForCurrent", Culture)!;
    public static string GameUpdate_NothingToDo => ResourceManager.GetString("GameUpdate_NothingToDo", Culture)!;
    public static string GameUpdate_PendingAction => ResourceManager.GetString("GameUpdate_PendingAction", Culture)!;
    public static string GameUpdate_PendingDetail => ResourceManager.GetString("GameUpdate_PendingDetail", Culture)!;
    public static string GameUpdate_PendingTitle => ResourceManager.GetString("GameUpdate_PendingTitle", Culture)!;
    public static string GameUpdate_PickFolder => ResourceManager.GetString("GameUpdate_PickFolder", Culture)!;
    public static string GameUpdate_Refresh => ResourceManager.GetString("GameUpdate_Refresh", Culture)!;
    public static string GameUpdate_ReplaceChip => ResourceManager.GetString("GameUpdate_ReplaceChip", Culture)!;
    public static string GameUpdate_RestoreChip => ResourceManager.GetString("GameUpdate_RestoreChip", Culture)!;
    public static string GameUpdate_RollbackCancelled => ResourceManager.GetString("GameUpdate_RollbackCancelled", Culture)!;
    public static string GameUpdate_RollbackDone => ResourceManager.GetString("GameUpdate_RollbackDone", Culture)!;
    public static string GameUpdate_RollbackFailed => ResourceManager.GetString("GameUpdate_RollbackFailed", Culture)!;
    public static string GameUpdate_RollbackIntro => ResourceManager.GetString("GameUpdate_RollbackIntro", Culture)!;
    public static string GameUpdate_RollbackRunning => ResourceManager.GetString("GameUpdate_RollbackRunning", Culture)!;
    public static string GameUpdate_RollbackSection => ResourceManager.GetString("GameUpdate_RollbackSection", Culture)!;
    public static string GameUpdate_SnapshotLine => ResourceManager.GetString("GameUpdate_SnapshotLine", Culture)!;
    public static string GameUpdate_SnapshotLineWithTarget => ResourceManager.GetString("GameUpdate_SnapshotLineWithTarget", Culture)!;
    public static string GameUpdate_StartRollback => ResourceManager.GetString("GameUpdate_StartRollback", Culture)!;
    public static string GameUpdate_StartUpdate => ResourceManager.GetString("GameUpdate_StartUpdate", Culture)!;
    public static string GameUpdate_Unavailable => ResourceManager.GetString("GameUpdate_Unavailable", Culture)!;
    public static string GameUpdate_UpdateAvailable => ResourceManager.GetString("GameUpdate_UpdateAvailable", Culture)!;
    public static string GameUpdate_UpdateCheckFailed => ResourceManager.GetString("GameUpdate_UpdateCheckFailed", Culture)!;
    public static string GameUpdate_UpdateIntro => ResourceManager.GetString("GameUpdate_UpdateIntro", Culture)!;
    public static string GameUpdate_UpdateSection => ResourceManager.GetString("GameUpdate_UpdateSection", Culture)!;
    public static string GameUpdate_UpToDate => ResourceManager.GetString("GameUpdate_UpToDate", Culture)!;
    public static string GameUpdate_VersionUnknown => ResourceManager.GetString("GameUpdate_VersionUnknown", Culture)!;
    public static string GameUpdate_WriteSize => ResourceManager.GetString("GameUpdate_WriteSize", Culture)!;
    public static string GameUpdatePage_Subtitle => ResourceManager.GetString("GameUpdatePage_Subtitle", Culture)!;
    public static string GameUpdatePage_Title => ResourceManager.GetString("GameUpdatePage_Title", Culture)!;
    public static string Health_BarMessage => ResourceManager.GetString("Health_BarMessage", Culture)!;
    public static string Health_BarMessageFmt => ResourceManager.GetString("Health_BarMessageFmt", Culture)!;
    public static string Health_BarTitle => ResourceManager.GetString("Health_BarTitle", Culture)!;
    public static string Health_Close => ResourceManager.GetString("Health_Close", Culture)!;
    public static string Health_Copied => ResourceManager.GetString("Health_Copied", Culture)!;
    public static string Health_Copy => ResourceManager.GetString("Health_Copy", Culture)!;
    public static string Health_Fixable => ResourceManager.GetString("Health_Fixable", Culture)!;
    public static string Health_FixableFmt => ResourceManager.GetString("Health_FixableFmt", Culture)!;
    public static string Health_FixAll => ResourceManager.GetString("Health_FixAll", Culture)!;
    public static string Health_Fixed => ResourceManager.GetString("Health_Fixed", Culture)!;
    public static string Health_Fixing => ResourceManager.GetString("Health_Fixing", Culture)!;
    public static string Health_RepairDone => ResourceManager.GetString("Health_RepairDone", Culture)!;
    public static string Health_ShortButton => ResourceManager.GetString("Health_ShortButton", Culture)!;
    public static string Health_ShortHint => ResourceManager.GetString("Health_ShortHint", Culture)!;
    public static string Health_Title => ResourceManager.GetString("Health_Title", Culture)!;
    public static string Health_VerdictBad => ResourceManager.GetString("Health_VerdictBad", Culture)!;
    public static string Health_VerdictOk => ResourceManager.GetString("Health_VerdictOk", Culture)!;
    public static string HomePage_DalnolixChooseServer => ResourceManager.GetString("HomePage_DalnolixChooseServer", Culture)!;
    public static string HomePage_DalnolixClientVersion => ResourceManager.GetString("HomePage_DalnolixClientVersion", Culture)!;
    public static string HomePage_DalnolixCurrentRegion => ResourceManager.GetString("HomePage_DalnolixCurrentRegion", Culture)!;
    public static string HomePage_DalnolixDismiss => ResourceManager.GetString("HomePage_DalnolixDismiss", Culture)!;
    public static string HomePage_DalnolixGoToServerSwitch => ResourceManager.GetString("HomePage_DalnolixGoToServerSwitch", Culture)!;
    public static string HomePage_DalnolixMismatchAction => ResourceManager.GetString("HomePage_DalnolixMismatchAction", Culture)!;
    public static string HomePage_DalnolixMismatchSummary => ResourceManager.GetString("HomePage_DalnolixMismatchSummary", Culture)!;
    public static string HomePage_DalnolixMismatchTitle => ResourceManager.GetString("HomePage_DalnolixMismatchTitle", Culture)!;
    public static string HomePage_DalnolixRegionAction => ResourceManager.GetString("HomePage_DalnolixRegionAction", Culture)!;
    public static string HomePage_DalnolixRegionSummary => ResourceManager.GetString("HomePage_DalnolixRegionSummary", Culture)!;
    public static string HomePage_DalnolixRegionTitle => ResourceManager.GetString("HomePage_DalnolixRegionTitle", Culture)!;
    public static string HomePage_DalnolixRequiredRegion => ResourceManager.GetString("HomePage_DalnolixRequiredRegion", Culture)!;
    public static string HomePage_DalnolixRequiredVersion => ResourceManager.GetString("HomePage_DalnolixRequiredVersion", Culture)!;
    public static string HomePage_LaunchFailed => ResourceManager.GetString("HomePage_LaunchFailed", Culture)!;
    public static string HomePage_OK => ResourceManager.GetString("HomePage_OK", Culture)!;
    public static string HomeSettingDialog_ImagePosition => ResourceManager.GetString("HomeSettingDialog_ImagePosition", Culture)!;
    public static string HomeSettingDialog_ImagePositionCenter => ResourceManager.GetString("HomeSettingDialog_ImagePositionCenter", Culture)!;
    public static string HomeSettingDialog_ImagePositionDown => ResourceManager.GetString("HomeSettingDialog_ImagePositionDown", Culture)!;
    public static string HomeSettingDialog_ImagePositionFailed => ResourceManager.GetString("HomeSettingDialog_ImagePositionFailed", Culture)!;
    public static string HomeSettingDialog_ImagePositionHint => ResourceManager.GetString("HomeSettingDialog_ImagePositionHint", Culture)!;
    public static string HomeSettingDialog_ImagePositionHorizontal => ResourceManager.GetString("HomeSettingDialog_ImagePositionHorizontal", Culture)!;
    public static string HomeSettingDialog_ImagePositionLeft => ResourceManager.GetString("HomeSettingDialog_ImagePositionLeft", Culture)!;
    public static string HomeSettingDialog_ImagePositionLoading => ResourceManager.GetString("HomeSettingDialog_ImagePositionLoading", Culture)!;
    public static string HomeSettingDialog_ImagePositionRetry => ResourceManager.GetString("HomeSettingDialog_ImagePositionRetry", Culture)!;
    public static string HomeSettingDialog_ImagePositionRight => ResourceManager.GetString("HomeSettingDialog_ImagePositionRight", Culture)!;
    public static string HomeSettingDialog_ImagePositionStaticOnly => ResourceManager.GetString("HomeSettingDialog_ImagePositionStaticOnly", Culture)!;
    public static string HomeSettingDialog_ImagePositionUp => ResourceManager.GetString("HomeSettingDialog_ImagePositionUp", Culture)!;
    public static string HomeSettingDialog_ImagePositionVertical => ResourceManager.GetString("HomeSettingDialog_ImagePositionVertical", Culture)!;
    public static string Ldiff_Cancel => ResourceManager.GetString("Ldiff_Cancel", Culture)!;
    public static string Ldiff_Cancelled => ResourceManager.GetString("Ldiff_Cancelled", Culture)!;
    public static string Ldiff_Cancelling => ResourceManager.GetString("Ldiff_Cancelling", Culture)!;
    public static string Ldiff_Close => ResourceManager.GetString("Ldiff_Close", Culture)!;
    public static string Ldiff_CurrentVersion => ResourceManager.GetString("Ldiff_CurrentVersion", Culture)!;
    public static string Ldiff_Done => ResourceManager.GetString("Ldiff_Done", Culture)!;
    public static string Ldiff_OfficialPackageRequired => ResourceManager.GetString("Ldiff_OfficialPackageRequired", Culture)!;
    public static string Ldiff_PendingLaunchBlocked => ResourceManager.GetString("Ldiff_PendingLaunchBlocked", Culture)!;
    public static string LdiffRollback_Button => ResourceManager.GetString("LdiffRollback_Button", Culture)!;
    public static string LdiffRollback_Cleared => ResourceManager.GetString("LdiffRollback_Cleared", Culture)!;
    public static string LdiffRollback_Failed => ResourceManager.GetString("LdiffRollback_Failed", Culture)!;
    public static string LdiffRollback_FileCount => ResourceManager.GetString("LdiffRollback_FileCount", Culture)!;
    public static string LdiffRollback_GameRunning => ResourceManager.GetString("LdiffRollback_GameRunning", Culture)!;
    public static string LdiffRollback_Intro => ResourceManager.GetString("LdiffRollback_Intro", Culture)!;
    public static string LdiffRollback_NoData => ResourceManager.GetString("LdiffRollback_NoData", Culture)!;
    public static string LdiffRollback_Running => ResourceManager.GetString("LdiffRollback_Running", Culture)!;
    public static string LdiffRollback_SourceVersion => ResourceManager.GetString("LdiffRollback_SourceVersion", Culture)!;
    public static string LdiffRollback_Start => ResourceManager.GetString("LdiffRollback_Start", Culture)!;
    public static string LdiffRollback_Success => ResourceManager.GetString("LdiffRollback_Success", Culture)!;
    public static string LdiffRollback_SuccessForced => ResourceManager.GetString("LdiffRollback_SuccessForced", Culture)!;
    public static string LdiffRollback_Title => ResourceManager.GetString("LdiffRollback_Title", Culture)!;
    public static string MarketPage_ActionFailed => ResourceManager.GetString("MarketPage_ActionFailed", Culture)!;
    public static string MarketPage_Cancel => ResourceManager.GetString("MarketPage_Cancel", Culture)!;
    public static string MarketPage_CountFmt => ResourceManager.GetString("MarketPage_CountFmt", Culture)!;
    public static string MarketPage_DependencyHint => ResourceManager.GetString("MarketPage_DependencyHint", Culture)!;
    public static string MarketPage_DevDocs => ResourceManager.GetString("MarketPage_DevDocs", Culture)!;
    public static string MarketPage_Disabled => ResourceManager.GetString("MarketPage_Disabled", Culture)!;
    public static string MarketPage_Disabling => ResourceManager.GetString("MarketPage_Disabling", Culture)!;
    public static string MarketPage_Empty => ResourceManager.GetString("MarketPage_Empty", Culture)!;
    public static string MarketPage_EmptyHint => ResourceManager.GetString("MarketPage_EmptyHint", Culture)!;
    public static string MarketPage_EmptyMarket => ResourceManager.GetString("MarketPage_EmptyMarket", Culture)!;
    public static string MarketPage_Enabled => ResourceManager.GetString("MarketPage_Enabled", Culture)!;
    public static string MarketPage_Enabling => ResourceManager.GetString("MarketPage_Enabling", Culture)!;
    public static string MarketPage_FilterAll => ResourceManager.GetString("MarketPage_FilterAll", Culture)!;
    public static string MarketPage_FilterInstalled => ResourceManager.GetString("MarketPage_FilterInstalled", Culture)!;
    public static string MarketPage_FilterLoader => ResourceManager.GetString("MarketPage_FilterLoader", Culture)!;
    public static string MarketPage_FilterPlugin => ResourceManager.GetString("MarketPage_FilterPlugin", Culture)!;
    public static string MarketPage_Install => ResourceManager.GetString("MarketPage_Install", Culture)!;
    public static string MarketPage_InstallDependency => ResourceManager.GetString("MarketPage_InstallDependency", Culture)!;
    public static string MarketPage_InstalledExternal => ResourceManager.GetString("MarketPage_InstalledExternal", Culture)!;
    public static string MarketPage_InstalledFmt => ResourceManager.GetString("MarketPage_InstalledFmt", Culture)!;
    public static string MarketPage_InstallLocal => ResourceManager.GetString("MarketPage_InstallLocal", Culture)!;
    public static string MarketPage_ListTitle => ResourceManager.GetString("MarketPage_ListTitle", Culture)!;
    public static string MarketPage_LoaderInstall => ResourceManager.GetString("MarketPage_LoaderInstall", Culture)!;
    public static string MarketPage_LoaderInstalledHere => ResourceManager.GetString("MarketPage_LoaderInstalledHere", Culture)!;
    public static string MarketPage_LoaderMissingTitle => ResourceManager.GetString("MarketPage_LoaderMissingTitle", Culture)!;
    public static string MarketPage_LoaderPicker => ResourceManager.GetString("MarketPage_LoaderPicker", Culture)!;
    public static string MarketPage_LoaderPickerHint => ResourceManager.GetString("MarketPage_LoaderPickerHint", Culture)!;
    public static string MarketPage_LoaderRecommended => ResourceManager.GetString("MarketPage_LoaderRecommended", Culture)!;
    public static string MarketPage_LoaderRepair => ResourceManager.GetString("MarketPage_LoaderRepair", Culture)!;
    public static string MarketPage_LoaderRepairDone => ResourceManager.GetString("MarketPage_LoaderRepairDone", Culture)!;
    public static string MarketPage_LoaderRepairFailed => ResourceManager.GetString("MarketPage_LoaderRepairFailed", Culture)!;
    public static string MarketPage_LoaderRepairing => ResourceManager.GetString("MarketPage_LoaderRepairing", Culture)!;
    public static string MarketPage_Loading => ResourceManager.GetString("MarketPage_Loading", Culture)!;
    public static string MarketPage_LocalInstallDone => ResourceManager.GetString("MarketPage_LocalInstallDone", Culture)!;
    public static string MarketPage_LocalInstalling => ResourceManager.GetString("MarketPage_LocalInstalling", Culture)!;
    public static string MarketPage_LocalPlugin => ResourceManager.GetString("MarketPage_LocalPlugin", Culture)!;
    public static string MarketPage_NeedDependency => ResourceManager.GetString("MarketPage_NeedDependency", Culture)!;
    public static string MarketPage_NeedGamePath => ResourceManager.GetString("MarketPage_NeedGamePath", Culture)!;
    public static string MarketPage_NoLoaderItem => ResourceManager.GetString("MarketPage_NoLoaderItem", Culture)!;
    public static string MarketPage_Official => ResourceManager.GetString("MarketPage_Official", Culture)!;
    public static string MarketPage_Ok => ResourceManager.GetString("MarketPage_Ok", Culture)!;
    public static string MarketPage_Refresh => ResourceManager.GetString("MarketPage_Refresh", Culture)!;
    public static string MarketPage_Remove => ResourceManager.GetString("MarketPage_Remove", Culture)!;
    public static string MarketPage_RemoveConfirmBody => ResourceManager.GetString("MarketPage_RemoveConfirmBody", Culture)!;
    public static string MarketPage_RemoveConfirmTitle => ResourceManager.GetString("MarketPage_RemoveConfirmTitle", Culture)!;
    public static string MarketPage_SearchPlaceholder => ResourceManager.GetString("MarketPage_SearchPlaceholder", Culture)!;
    public static string MarketPage_SearchTitle => ResourceManager.GetString("MarketPage_SearchTitle", Culture)!;
    public static string MarketPage_Source => ResourceManager.GetString("MarketPage_Source", Culture)!;
    public static string MarketPage_Subtitle => ResourceManager.GetString("MarketPage_Subtitle", Culture)!;
    public static string MarketPage_Title => ResourceManager.GetString("MarketPage_Title", Culture)!;
    public static string MarketPage_Update => ResourceManager.GetString("MarketPage_Update", Culture)!;
    public static string MarketPage_Working => ResourceManager.GetString("MarketPage_Working", Culture)!;
    public static string ModGuide_WhereToFind => ResourceManager.GetString("ModGuide_WhereToFind", Culture)!;
    public static string ModMarketPage_FilterAll => ResourceManager.GetString("ModMarketPage_FilterAll", Culture)!;
    public static string ModMarketPage_LocalMod => ResourceManager.GetString("ModMarketPage_LocalMod", Culture)!;
    public static string ModMarketPage_SearchPlaceholder => ResourceManager.GetString("ModMarketPage_SearchPlaceholder", Culture)!;
    public static string ModMarketPage_Subtitle => ResourceManager.GetString("ModMarketPage_Subtitle", Culture)!;
    public static string ModMarketPage_Title => ResourceManager.GetString("ModMarketPage_Title", Culture)!;
    public static string ModMarketPage_UploadDone => ResourceManager.GetString("ModMarketPage_UploadDone", Culture)!;
    public static string ModMarketPage_UploadMod => ResourceManager.GetString("ModMarketPage_UploadMod", Culture)!;
    public static string ModMarketPage_UploadModHint => ResourceManager.GetString("ModMarketPage_UploadModHint", Culture)!;
    public static string ModPublish_Author => ResourceManager.GetString("ModPublish_Author", Culture)!;
    public static string ModPublish_Button => ResourceManager.GetString("ModPublish_Button", Culture)!;
    public static string ModPublish_Desc => ResourceManager.GetString("ModPublish_Desc", Culture)!;
    public static string ModPublish_Done => ResourceManager.GetString("ModPublish_Done", Culture)!;
    public static string ModPublish_Name => ResourceManager.GetString("ModPublish_Name", Culture)!;
    public static string ModPublish_NeedFields => ResourceManager.GetString("ModPublish_NeedFields", Culture)!;
    public static string ModPublish_NeedLogin => ResourceManager.GetString("ModPublish_NeedLogin", Culture)!;
    public static string ModPublish_None => ResourceManager.GetString("ModPublish_None", Culture)!;
    public static string ModPublish_PickPreview => ResourceManager.GetString("ModPublish_PickPreview", Culture)!;
    public static string ModPublish_PickZip => ResourceManager.GetString("ModPublish_PickZip", Culture)!;
    public static string ModPublish_Preview => ResourceManager.GetString("ModPublish_Preview", Culture)!;
    public static string ModPublish_Submit => ResourceManager.GetString("ModPublish_Submit", Culture)!;
    public static string ModPublish_Summary => ResourceManager.GetString("ModPublish_Summary", Culture)!;
    public static string ModPublish_Tags => ResourceManager.GetString("ModPublish_Tags", Culture)!;
    public static string ModPublish_Title => ResourceManager.GetString("ModPublish_Title", Culture)!;
    public static string ModPublish_Uploading => ResourceManager.GetString("ModPublish_Uploading", Culture)!;
    public static string ModPublish_Zip => ResourceManager.GetString("ModPublish_Zip", Culture)!;
    public static string ModToolPanel_Confirm => ResourceManager.GetString("ModToolPanel_Confirm", Culture)!;
    public static string ModToolPanel_DontShow => ResourceManager.GetString("ModToolPanel_DontShow", Culture)!;
    public static string ModToolPanel_Intro => ResourceManager.GetString("ModToolPanel_Intro", Culture)!;
    public static string ModToolPanel_Title => ResourceManager.GetString("ModToolPanel_Title", Culture)!;
    public static string ModToolPanel_WaitFmt => ResourceManager.GetString("ModToolPanel_WaitFmt", Culture)!;
    public static string PluginPage_Back => ResourceManager.GetString("PluginPage_Back", Culture)!;
    public static string PluginPage_DisabledState => ResourceManager.GetString("PluginPage_DisabledState", Culture)!;
    public static string PluginPage_EmptyTitle => ResourceManager.GetString("PluginPage_EmptyTitle", Culture)!;
    public static string PluginPage_EnabledState => ResourceManager.GetString("PluginPage_EnabledState", Culture)!;
    public static string PluginPage_GoMarket => ResourceManager.GetString("PluginPage_GoMarket", Culture)!;
    public static string PluginPage_Hint => ResourceManager.GetString("PluginPage_Hint", Culture)!;
    public static string PluginPage_InitialState => ResourceManager.GetString("PluginPage_InitialState", Culture)!;
    public static string PluginPage_NotInstalledState => ResourceManager.GetString("PluginPage_NotInstalledState", Culture)!;
    public static string PluginPage_OpenSettings => ResourceManager.GetString("PluginPage_OpenSettings", Culture)!;
    public static string PluginPage_Reload => ResourceManager.GetString("PluginPage_Reload", Culture)!;
    public static string PluginPage_SavedState => ResourceManager.GetString("PluginPage_SavedState", Culture)!;
    public static string PluginPage_SaveFailed => ResourceManager.GetString("PluginPage_SaveFailed", Culture)!;
    public static string PluginPage_SettingHint => ResourceManager.GetString("PluginPage_SettingHint", Culture)!;
    public static string PluginPage_Title => ResourceManager.GetString("PluginPage_Title", Culture)!;
    public static string QaPage_Empty => ResourceManager.GetString("QaPage_Empty", Culture)!;
    public static string QaPage_ResultHint => ResourceManager.GetString("QaPage_ResultHint", Culture)!;
    public static string QaPage_SearchPlaceholder => ResourceManager.GetString("QaPage_SearchPlaceholder", Culture)!;
    public static string QaPage_Source => ResourceManager.GetString("QaPage_Source", Culture)!;
    public static string QaPage_Subtitle => ResourceManager.GetString("QaPage_Subtitle", Culture)!;
    public static string QaPage_Title => ResourceManager.GetString("QaPage_Title", Culture)!;
    public static string SponsorDialog_Body => ResourceManager.GetString("SponsorDialog_Body", Culture)!;
    public static string SponsorDialog_Foot => ResourceManager.GetString("SponsorDialog_Foot", Culture)!;
    public static string SponsorDialog_Headline => ResourceManager.GetString("SponsorDialog_Headline", Culture)!;
    public static string SponsorDialog_Ok => ResourceManager.GetString("SponsorDialog_Ok", Culture)!;
    public static string SponsorDialog_Title => ResourceManager.GetString("SponsorDialog_Title", Culture)!;
    public static string SponsorSettingPage_AllDone => ResourceManager.GetString("SponsorSettingPage_AllDone", Culture)!;
    public static string SponsorSettingPage_Intro => ResourceManager.GetString("SponsorSettingPage_Intro", Culture)!;
    public static string SponsorSettingPage_LaunchCount => ResourceManager.GetString("SponsorSettingPage_LaunchCount", Culture)!;
    public static string SponsorSettingPage_NextHint => ResourceManager.GetString("SponsorSettingPage_NextHint", Culture)!;
    public static string SponsorSettingPage_Note => ResourceManager.GetString("SponsorSettingPage_Note", Culture)!;
    public static string SponsorSettingPage_Resume => ResourceManager.GetString("SponsorSettingPage_Resume", Culture)!;
    public static string SponsorSettingPage_Scan => ResourceManager.GetString("SponsorSettingPage_Scan", Culture)!;
    public static string SponsorSettingPage_Title => ResourceManager.GetString("SponsorSettingPage_Title", Culture)!;
}
