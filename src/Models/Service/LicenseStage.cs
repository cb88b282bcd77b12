namespace RalmeMex.Models.Service;

/// <summary>授权激活进行到的步骤（激活弹窗按它刷新进度）。</summary>
public enum LicenseStage
{
    Format,
    Signature,
    ServerTrust,
    Activate,
    Save,
    Done,
}
