using System.Net.Http;
using System.Runtime.InteropServices.WindowsRuntime;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using RalmeMex.Models.Config;
using Windows.Storage.Streams;

namespace RalmeMex.Models.Service;

/// <summary>论坛头像：从头像接口取图片，取不到返回 null（页面保留首字母占位）。</summary>
public static class AvatarService
{
    private static readonly HttpClient Http = CertificatePolicy.CreateClient(
        TimeSpan.FromSeconds(10), "ColumbiaLauncher/" + AppVersion.Current + " (Windows)", "image/*");

    public static async Task<ImageSource?> LoadAsync(int id, int size)
    {
        if (id <= 0) return null;
        try
        {
            using var response = await Http.GetAsync(AuthService.AvatarUrl(id, size));
            if (!response.IsSuccessStatusCode) return null;
            byte[] bytes = await response.Content.ReadAsByteArrayAsync();
            if (bytes.Length == 0) return null;

            using var stream = new InMemoryRandomAccessStream();
            await stream.WriteAsync(bytes.AsBuffer());
            stream.Seek(0);
            var bitmap = new BitmapImage { DecodePixelWidth = size };
            await bitmap.SetSourceAsync(stream);
            return bitmap;
        }
        catch (Exception ex)
        {
            LogService.Debug($"头像下载失败（{id}）：{ex.Message}");
            return null;
        }
    }
}
