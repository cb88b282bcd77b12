/*
 * A content dialog collects a mod's name, summary, author, tags, a preview image and a zip
 * archive, then uploads them through BetaChannel.SubmitModAsync. The two picker handlers store the
 * chosen file paths in fields, and the submit handler checks those fields before uploading. The
 * primary button's click goes to the submit handler, which keeps the dialog open itself and hides
 * it only after a successful upload.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using RalmeMex.Models;
using RalmeMex.Models.Helper;
using RalmeMex.Models.Service;
using System;
using System.IO;
using System.Threading.Tasks;
using Windows.Storage.Streams;
using WinRT.Interop;

namespace RalmeMex.Pages;

/// <summary>MOD 发布弹窗。</summary>
public sealed partial class ModPublishDialog : ContentDialog
{
    /// <summary>
    /// Both paths stay empty until a picker returns an existing file, and OnSubmitAsync refuses to
    /// upload while either is empty.
    /// </summary>
    private string _previewPath = string.Empty;
    private string _zipPath = string.Empty;

    public ModPublishDialog()
    {
        InitializeComponent();
        DialogPresentation.Configure(this, ContentViewport, 540, 560);
        PrimaryButtonClick += OnSubmitAsync;
    }

    private async void PreviewButton_Click(object sender, RoutedEventArgs e)
    {
        string path = await FolderPickerHelper.PickFileAsync(
            WindowNative.GetWindowHandle(App.MainWindow),
            "图片 (*.png;*.jpg;*.webp)|*.png;*.jpg;*.jpeg;*.webp", "选择预览图");
        // An empty or whitespace result, or a path that no longer exists, keeps the earlier
        // selection unchanged.
        if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
        {
            return;
        }

        // The path is stored before decoding, so a file that fails to load below still counts as
        // selected for submission.
        _previewPath = path;
        PreviewText.Text = Path.GetFileName(path);
        try
        {
            BitmapImage image = new();
            using FileStream stream = File.OpenRead(path);
            await image.SetSourceAsync(stream.AsRandomAccessStream());
            PreviewImage.Source = image;
            PreviewImage.Visibility = Visibility.Visible;
        }
        catch (Exception ex)
        {
            LogService.Debug($"预览图加载失败：{ex.Message}");
        }
    }

    private async void ZipButton_Click(object sender, RoutedEventArgs e)
    {
        string path = await FolderPickerHelper.PickFileAsync(
            WindowNative.GetWindowHandle(App.MainWindow),
            "MOD 包 (*.zip)|*.zip", "选择 MOD 压缩包");
        if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
        {
            return;
        }

        _zipPath = path;
        long size = new FileInfo(path).Length;
        // Shows the size in megabytes to one decimal; for example, 5,767,168 bytes / 1024 / 1024
        // gives 5.5 MB.
        ZipText.Text = $"{Path.GetFileName(path)} · {size / 1024d / 1024d:F1} MB";
    }

    private async void OnSubmitAsync(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        // Cancelling keeps the dialog open on every path through this handler, so only Hide after
        // success closes it.
        args.Cancel = true;
        string name = NameBox.Text.Trim();
        string summary = SummaryBox.Text.Trim();
        string author = AuthorBox.Text.Trim();
        string tags = TagsBox.Text.Trim();
        // Minimum lengths are checked after trimming: name 2, summary 4, author 1, and tags may be
        // empty.
        if (name.Length < 2 || summary.Length < 4 || author.Length < 1 ||
            _previewPath.Length == 0 || _zipPath.Length == 0)
        {
            ShowMessage(Lang.ModPublish_NeedFields);
            return;
        }

        if (!AuthSession.IsLoggedIn)
        {
            ShowMessage(Lang.ModPublish_NeedLogin);
            return;
        }

        // Disabled while uploading to block a second submission; re-enabled only after a failure
        // so the user can retry.
        IsPrimaryButtonEnabled = false;
        ShowMessage(Lang.ModPublish_Uploading);
        (bool ok, string message) = await BetaChannel.SubmitModAsync(
            name, summary, author, tags, _zipPath, _previewPath);
        IsPrimaryButtonEnabled = !ok;
        if (!ok)
        {
            ShowMessage(message);
            return;
        }

        ShowMessage(Lang.ModPublish_Done);
        // A 1.2-second pause lets the user read the done message before the dialog closes.
        await Task.Delay(1200);
        Hide();
    }

    private void ShowMessage(string message)
    {
        // Each call replaces the status text and makes it visible, and nothing in this dialog
        // hides it again.
        StatusText.Text = message;
        StatusText.Visibility = Visibility.Visible;
    }
}
