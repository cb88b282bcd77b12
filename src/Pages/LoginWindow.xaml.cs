using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using RalmeMex.Frameworks;
using RalmeMex.Models.Config;
using RalmeMex.Models.Service;
using Windows.System;

namespace RalmeMex.Pages;

/// <summary>
/// 启动时的论坛账号登录窗口：快捷登录已保存的账号、账号密码登录，按开关提供注册与找回密码。
/// 登录成功后 <see cref="SignedIn"/> 得到 true；窗口被关掉则得到 false。
/// </summary>
public sealed partial class LoginWindow : WindowEx
{
    private readonly TaskCompletionSource<bool> _signedIn = new();

    public LoginWindow()
    {
        InitializeComponent();
        Title = "哥伦比娅启动器 · 登录";
        try { AppWindow.Resize(new Windows.Graphics.SizeInt32(460, 680)); }
        catch (Exception ex) { LogService.Debug("登录窗口调整大小失败：" + ex.Message); }
        LoginBox.Text = AuthSession.RememberedLogin;
        FillAccounts();
        Closed += (_, _) => _signedIn.TrySetResult(false);
    }

    /// <summary>登录成功为 true，没登录就关了窗口为 false。</summary>
    public Task<bool> SignedIn => _signedIn.Task;

    // ==================== 登录 ====================

    /// <summary>已保存的账号：点名字快捷登录（有令牌时）或预填账号，点 × 从列表里移除。</summary>
    private void FillAccounts()
    {
        AccountPanel.Children.Clear();
        foreach (var account in AccountStore.Load())
        {
            var pick = new Button
            {
                Content = $"{account.Initial}  {account.DisplayName}（{account.Login}）",
                HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Left,
            };
            pick.Click += async (_, _) => await RunAsync(pick, () => PickAsync(account));
            var remove = new Button { Content = "×" };
            ToolTipService.SetToolTip(remove, "从快捷登录中移除");
            remove.Click += (_, _) =>
            {
                AccountStore.Remove(account.Login);
                FillAccounts();
            };
            var row = new Grid { ColumnSpacing = 4 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.Children.Add(pick);
            Grid.SetColumn(remove, 1);
            row.Children.Add(remove);
            AccountPanel.Children.Add(row);
        }
    }

    private async Task PickAsync(SavedAccount account)
    {
        LoginBox.Text = account.Login;
        if (!account.HasToken)
        {
            PasswordInput.Focus(FocusState.Programmatic);
            return;
        }

        var result = await AuthService.VerifyAsync(account.Token);
        if (result.Success && result.User is not null)
        {
            await FinishAsync(account.Token, result.User, true);
            return;
        }
        // 服务器明确拒绝才忘掉令牌；连不上时保留，下次再试。
        if (!result.Transient)
        {
            AccountStore.ForgetToken(account.Login);
            FillAccounts();
        }
        ShowError(result.Message);
        PasswordInput.Focus(FocusState.Programmatic);
    }

    private async void SignInButton_Click(object sender, RoutedEventArgs e) =>
        await RunAsync(SignInButton, async () =>
            await FinishAsync(await AuthService.LoginAsync(LoginBox.Text, PasswordInput.Password)));

    // ==================== 注册 / 找回密码 ====================

    private async void SignUpLink_Click(object sender, RoutedEventArgs e)
    {
        if (AppFeatures.InAppSignUpEnabled) Show(SignUpPanel, "注册论坛账号");
        else await OpenAsync(AuthService.SignUpUrl);
    }

    private async void LostPasswordLink_Click(object sender, RoutedEventArgs e)
    {
        if (AppFeatures.InAppPasswordResetEnabled) Show(ResetPanel, "找回密码");
        else await OpenAsync(AuthService.LostPasswordUrl);
    }

    private void BackLink_Click(object sender, RoutedEventArgs e) => Show(SignInPanel, "登录论坛账号");

    private async void SignUpCodeButton_Click(object sender, RoutedEventArgs e) =>
        await SendCodeAsync(SignUpCodeButton, () => AuthService.SendSignupCodeAsync(SignUpEmailBox.Text));

    private async void ResetCodeButton_Click(object sender, RoutedEventArgs e) =>
        await SendCodeAsync(ResetCodeButton, () => AuthService.SendResetCodeAsync(ResetEmailBox.Text));

    private async void SignUpButton_Click(object sender, RoutedEventArgs e) =>
        await RunAsync(SignUpButton, async () => await FinishAsync(await AuthService.RegisterAsync(
            SignUpLoginBox.Text, SignUpEmailBox.Text, SignUpPasswordInput.Password, SignUpCodeBox.Text,
            AgreeBox.IsChecked == true)));

    private async void ResetButton_Click(object sender, RoutedEventArgs e) =>
        await RunAsync(ResetButton, async () => await FinishAsync(await AuthService.ResetPasswordAsync(
            ResetEmailBox.Text, ResetCodeBox.Text, ResetPasswordInput.Password)));

    /// <summary>发验证码；发出后按服务器给的冷却秒数倒数，期间按钮不可用。</summary>
    private async Task SendCodeAsync(Button button, Func<Task<EmailCodeResult>> send)
    {
        var text = button.Content;
        button.IsEnabled = false;
        HideMessage();
        var result = await send();
        if (!result.Ok)
        {
            ShowError(result.Message);
            button.IsEnabled = true;
            return;
        }
        ShowMessage(string.IsNullOrWhiteSpace(result.Message) ? "验证码已发送，请查收邮件。" : result.Message, InfoBarSeverity.Success);
        for (var left = result.Cooldown; left > 0; left--)
        {
            button.Content = $"{left} 秒后重发";
            await Task.Delay(1000);
        }
        button.Content = text;
        button.IsEnabled = true;
    }

    // ==================== 链接 ====================

    private async void TermsLink_Click(object sender, RoutedEventArgs e) => await OpenAsync(AuthService.TermsUrl);

    private async void PrivacyLink_Click(object sender, RoutedEventArgs e) => await OpenAsync(AuthService.PrivacyUrl);

    private static async Task OpenAsync(string url)
    {
        try { await Launcher.LaunchUriAsync(new Uri(url)); }
        catch (Exception ex) { LogService.Warn($"打开链接失败：{url} {ex.Message}"); }
    }

    // ==================== 公共 ====================

    private Task FinishAsync(AuthResult result)
    {
        if (result.Success && result.User is not null && !string.IsNullOrEmpty(result.Token))
            return FinishAsync(result.Token, result.User, RememberBox.IsChecked == true);
        ShowError(result.Success ? "登录失败，请稍后重试。" : result.Message);
        return Task.CompletedTask;
    }

    /// <summary>进入登录态；本机已激活授权时把授权绑定到这个账号。</summary>
    private async Task FinishAsync(string token, AuthUser user, bool remember)
    {
        AuthSession.Set(token, user, remember);
        LogService.Info("论坛账号已登录：" + user.Login);
        if (LicenseService.IsActivated) await LicenseService.BindToAccountAsync(token);
        _signedIn.TrySetResult(true);
    }

    /// <summary>请求期间按钮不可用，避免重复提交。</summary>
    private async Task RunAsync(Button button, Func<Task> work)
    {
        button.IsEnabled = false;
        HideMessage();
        try { await work(); }
        catch (Exception ex)
        {
            LogService.Error("登录窗口操作失败", ex);
            ShowError("操作出现异常，请稍后重试。");
        }
        finally { button.IsEnabled = true; }
    }

    private void Show(StackPanel panel, string header)
    {
        HideMessage();
        HeaderText.Text = header;
        foreach (var p in new[] { SignInPanel, SignUpPanel, ResetPanel })
            p.Visibility = p == panel ? Visibility.Visible : Visibility.Collapsed;
    }

    private void ShowError(string message) =>
        ShowMessage(string.IsNullOrWhiteSpace(message) ? "操作失败，请稍后重试。" : message, InfoBarSeverity.Error);

    private void ShowMessage(string message, InfoBarSeverity severity)
    {
        MessageBar.Severity = severity;
        MessageBar.Message = message;
        MessageBar.IsOpen = true;
    }

    private void HideMessage() => MessageBar.IsOpen = false;
}
