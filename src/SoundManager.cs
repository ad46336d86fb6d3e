/*
 * Plays sound effects and one looping track by SoundType, keeping clips in an array indexed by
 * each enum value's integer. For every listed type, Start loads the resource whose name equals the
 * enum member's name, so a clip can only play after Start has run. PlaySound fires a one-shot clip
 * at the manager's position. PlayLoopSound and StopLoopSound drive a single inspector-assigned
 * AudioSource. Both play methods read GameDataManager.isSoundOn at call time, so changing the
 * setting affects only later calls.
 */
using System;
using UnityEngine;

public class SoundManager : MonoSingleton<SoundManager>
{
    // Unity 에서 리소스 Load
    [NonSerialized] public AudioClip[] sounds = new AudioClip[28];

    /// <summary>
    /// This is the one AudioSource shared by every looped sound. It must be assigned in the
    /// inspector, and starting a new loop replaces whatever clip it was playing.
    /// </summary>
    public AudioSource audioSourceChewingLoop;

    void Start()
    {
        // Resources.Load looks the name up under a Resources folder. If no asset matches, or the
        // asset is not an AudioClip, the as cast leaves the slot null.
        sounds[(int)SoundType.sfx_chewing_loop]     = Resources.Load(SoundType.sfx_chewing_loop.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_click]           = Resources.Load(SoundType.sfx_click.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_fire]             = Resources.Load(SoundType.sfx_fire.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_get]              = Resources.Load(SoundType.sfx_get.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_goal_2]           = Resources.Load(SoundType.sfx_goal_2.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_gulp]             = Resources.Load(SoundType.sfx_gulp.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_point]            = Resources.Load(SoundType.sfx_point.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_spring]           = Resources.Load(SoundType.sfx_spring.ToString()) as AudioClip;
        sounds[(int)SoundType.vox_omg]              = Resources.Load(SoundType.vox_omg.ToString()) as AudioClip;
        sounds[(int)SoundType.vox_oops]             = Resources.Load(SoundType.vox_oops.ToString()) as AudioClip;
        sounds[(int)SoundType.vox_swagg]            = Resources.Load(SoundType.vox_swagg.ToString()) as AudioClip;
        sounds[(int)SoundType.vox_wow]              = Resources.Load(SoundType.vox_wow.ToString()) as AudioClip;
        sounds[(int)SoundType.vox_wtf]              = Resources.Load(SoundType.vox_wtf.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_coin_jackpot]     = Resources.Load(SoundType.sfx_coin_jackpot.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_coin_loop]        = Resources.Load(SoundType.sfx_coin_loop.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_booster]          = Resources.Load(SoundType.sfx_booster.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_coin_jackpot_2]   = Resources.Load(SoundType.sfx_coin_jackpot_2.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_count]   = Resources.Load(SoundType.sfx_count.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_get_coin]   = Resources.Load(SoundType.sfx_get_coin.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_siren_loop]   = Resources.Load(SoundType.sfx_siren_loop.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_adpass_count]   = Resources.Load(SoundType.sfx_adpass_count.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_adpass_fly]   = Resources.Load(SoundType.sfx_adpass_fly.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_adpass_get]   = Resources.Load(SoundType.sfx_adpass_get.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_adpass_jackpot]   = Resources.Load(SoundType.sfx_adpass_jackpot.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_adpass_push]   = Resources.Load(SoundType.sfx_adpass_push.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_adpass_ticketout]   = Resources.Load(SoundType.sfx_adpass_ticketout.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_bonusbox]   = Resources.Load(SoundType.sfx_bonusbox.ToString()) as AudioClip;
        sounds[(int)SoundType.sfx_bubble]   = Resources.Load(SoundType.sfx_bubble.ToString()) as AudioClip;
    }
    /// <summary>
    ///  효과음 실행 함수.
    /// </summary>
    public void PlaySound(SoundType type)
    {
        if (GameDataManager.isSoundOn)
        {
            // PlayClipAtPoint creates a temporary source at this position that removes itself
            // after the clip ends. Overlapping calls therefore all sound together, and none of
            // them can be stopped from this class.
            AudioSource.PlayClipAtPoint(sounds[(int)type], this.transform.position);
        }
    }

    public void StopLoopSound()
    {
        // This stops the loop regardless of the sound setting, so it still silences a loop that
        // was started before sound was turned off.
        audioSourceChewingLoop.Stop();
    }
    
    public void PlayLoopSound(SoundType type)
    {
        if (GameDataManager.isSoundOn)
        {
            // Assigning a new clip before Play restarts the shared source from the beginning of
            // that clip.
            audioSourceChewingLoop.clip = sounds[(int)type];
            audioSourceChewingLoop.Play();
        }
    }
}
