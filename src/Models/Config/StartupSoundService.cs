using System.IO;
using RalmeMex.Models.Service;
using Windows.Media.Core;
using Windows.Media.Playback;

namespace RalmeMex.Models.Config;

/// <summary>启动音效：播放一个本地音频文件。</summary>
public static class StartupSoundService
{
    private static MediaPlayer? _player;

    /// <summary>播放 path 指向的文件，返回给设置页看的状态文字；从不抛异常。</summary>
    public static string TryPlay(string? path)
    {
        if (string.IsNullOrWhiteSpace(path)) return "还没有填写音效文件路径。";
        if (!File.Exists(path)) return "找不到音效文件：" + path;
        try
        {
            if (_player is null)
            {
                _player = new MediaPlayer { AudioCategory = MediaPlayerAudioCategory.SoundEffects };
                // Keeps the sound off the system media controls.
                _player.CommandManager.IsEnabled = false;
            }

            _player.Source = MediaSource.CreateFromUri(new Uri(Path.GetFullPath(path)));
            _player.Play();
            return "正在播放：" + Path.GetFileName(path);
        }
        catch (Exception ex)
        {
            LogService.Warn("启动音效播放失败：" + ex.Message);
            return "播放失败：" + ex.Message;
        }
    }
}
