using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Zstandard.Net;

namespace RalmeMex.Models.Service;

/// <summary>官方清单和分块的 zstd 解压。</summary>
public sealed class ManifestParser
{
    public byte[] DecompressZstd(byte[] data)
    {
        using var input = new MemoryStream(data, writable: false);
        using var zstd = new ZstandardStream(input, CompressionMode.Decompress);
        using var output = new MemoryStream();
        zstd.CopyTo(output);
        return output.ToArray();
    }

    /// <summary>
    /// Zstandard.Net 按 "libzstd" 找原生库；Windows 上是包里带的 libzstd.dll，
    /// 其它系统只有发行版的 libzstd.so.1（Debian 的 libzstd1），把名字指过去。
    /// </summary>
    [ModuleInitializer]
    internal static void RegisterNativeLibrary()
    {
        if (OperatingSystem.IsWindows()) return;
        NativeLibrary.SetDllImportResolver(typeof(ZstandardStream).Assembly, static (name, assembly, path) =>
            name == "libzstd" && NativeLibrary.TryLoad("libzstd.so.1", assembly, path, out var handle) ? handle : IntPtr.Zero);
    }
}
