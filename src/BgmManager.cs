using UnityEngine;

/// <summary>
/// Plays one music loop at a time on its own source: bgm_2 while the gum flies, bgm_3 in the
/// lobby and bgm_4 for a new record. The volume follows the sound setting.
/// </summary>
public class BgmManager : MonoSingleton<BgmManager>
{
    public AudioSource audioSource;

    private AudioClip bgm2;
    private AudioClip bgm3;
    private AudioClip bgm4;

    public override void Init()
    {
        base.Init();

        // Clips may come back as placeholders or null; the source then plays nothing.
        bgm2 = Resources.Load<AudioClip>("bgm_2");
        bgm3 = Resources.Load<AudioClip>("bgm_3");
        bgm4 = Resources.Load<AudioClip>("bgm_4");
    }

    void Start()
    {
        // The lobby tune plays from launch until the first flight.
        if (audioSource.isPlaying == false)
        {
            PlayBgm3();
        }
    }

    /// <summary>
    /// Flight tune.
    /// </summary>
    public void PlayBgm2()
    {
        PlayBgm(bgm2, true);
    }

    /// <summary>
    /// Lobby tune.
    /// </summary>
    public void PlayBgm3()
    {
        PlayBgm(bgm3, true);
    }

    /// <summary>
    /// New record tune, played once.
    /// </summary>
    public void PlayBgm4()
    {
        PlayBgm(bgm4, false);
    }

    public void StopBgm()
    {
        audioSource.Stop();
    }

    public void RefreshBgmVolume()
    {
        audioSource.volume = GameDataManager.isSoundOn ? 1f : 0f;
    }

    private void PlayBgm(AudioClip clip, bool loop)
    {
        audioSource.Stop();
        audioSource.clip = clip;
        audioSource.loop = loop;
        RefreshBgmVolume();
        audioSource.Play();
    }
}
