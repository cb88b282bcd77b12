using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace RalmeMex.Pages;

/// <summary>
/// 首页：开始游戏与公告。
/// </summary>
public sealed partial class HomePage : Page
{
    public HomePage()
    {
        InitializeComponent();
        Current = this;
    }

    /// <summary>当前显示的首页实例（MOD 启动窗等通过它启动游戏）。</summary>
    public static HomePage? Current { get; private set; }

    /// <summary>像点了开始按钮一样启动游戏。</summary>
    public void RaiseStartGame() => StartButton_Click(StartButton, new RoutedEventArgs());

    private void StartButton_Click(object sender, RoutedEventArgs e)
    {
    }
}
