using Microsoft.UI.Xaml;

namespace RalmeMex;

/// <summary>
/// 应用程序：创建主窗口。
/// </summary>
public partial class App : Application
{
    public App()
    {
        InitializeComponent();
    }

    public static Window? MainWindow { get; set; }
}
