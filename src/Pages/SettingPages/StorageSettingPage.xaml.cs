/*
 * Shows the local data folder and the .update folder beside the app, and lets the user open the
 * data folder in Explorer or delete the .update folder. Clearing reports how many files and
 * megabytes the folder held. Paths are computed once the page has loaded.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace RalmeMex.Pages.SettingPages;

public sealed partial class StorageSettingPage : Page
{
    /// <summary>
    /// Assigned in the Loaded handler; OpenData_Click depends on that having run first.
    /// </summary>
    private string _dataDir = string.Empty;

    public StorageSettingPage()
    {
        InitializeComponent();
        Loaded += (_, _) =>
        {
            string dataRoot = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "ColumbiaLauncher");
            string tempDir = Path.Combine(AppContext.BaseDirectory, ".update");
            DataDirText.Text = "数据目录：" + dataRoot;
            CacheDirText.Text = "临时目录：" + tempDir;
            _dataDir = dataRoot;
        };
    }

    private void OpenData_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Creating the folder first lets Explorer open it even when it does not exist yet.
            Directory.CreateDirectory(_dataDir);
            Process.Start(new ProcessStartInfo("explorer.exe", _dataDir) { UseShellExecute = true });
            StatusText.Text = "已打开数据目录。";
        }
        catch (Exception ex)
        {
            StatusText.Text = "打开失败：" + ex.Message;
        }
    }

    private void ClearCache_Click(object sender, RoutedEventArgs e)
    {
        string tempDir = Path.Combine(AppContext.BaseDirectory, ".update");
        long freed = 0;
        int count = 0;
        try
        {
            if (Directory.Exists(tempDir))
            {
                foreach (string file in Directory.EnumerateFiles(tempDir, "*", SearchOption.AllDirectories))
                {
                    // A file whose size cannot be read is left out of the count and total, but the
                    // recursive delete below still removes it.
                    try { freed += new FileInfo(file).Length; count++; } catch { }
                }
                Directory.Delete(tempDir, recursive: true);
            }
            // For example, 3 files totalling 2,621,440 bytes report 2.5 MB. A missing folder
            // reports 0 files and 0.0 MB.
            StatusText.Text = $"已清理 {count} 个临时文件，释放 {freed / 1024.0 / 1024.0:F1} MB。";
        }
        catch (Exception ex)
        {
            StatusText.Text = "清理失败：" + ex.Message;
        }
    }
}
