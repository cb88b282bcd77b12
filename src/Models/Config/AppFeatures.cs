/*
 * Holds compile-time feature switches as constants, with static properties exposing some of them
 * to the rest of the app.
 */
namespace RalmeMex.Models.Config;

/// <summary>
/// 应用功能开关.
/// </summary>
public static class AppFeatures
{
    public const bool EnableAutoUpdate = false;

    public const bool EnableChangelog = false;

    public const bool EnableSignedUpdate = true;

    public const bool RequireForumLogin = true;

    public const bool EnableLicenseCheck = false;

    public const bool EnableInAppSignUp = true;

    public const bool EnableInAppPasswordReset = true;

    /// <summary>
    /// Unlike the constants, these properties are not compile-time constants, so a check made
    /// through them is evaluated at run time.
    /// </summary>
    public static bool AutoUpdateEnabled => EnableAutoUpdate;

    public static bool SignedUpdateEnabled => EnableSignedUpdate;

    public static bool LicenseCheckEnabled => EnableLicenseCheck;

    public static bool InAppSignUpEnabled => EnableInAppSignUp;

    public static bool InAppPasswordResetEnabled => EnableInAppPasswordReset;
}
