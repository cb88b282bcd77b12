using Microsoft.UI.Xaml.Controls;

namespace RalmeMex.Pages;

/// <summary>
/// 论坛：内嵌浏览器打开论坛站点（登录、注册、找回密码的链接都指向这里）。
/// </summary>
public sealed partial class ForumPage : Page
{
    public ForumPage()
    {
        InitializeComponent();
    }
}
