/// <summary>
/// Sound effects; each name is also the clip's path under Resources and its value the slot in
/// SoundManager.sounds.
/// </summary>
public enum SoundType
{
    sfx_chewing_loop,
    sfx_click,
    sfx_fire,
    sfx_get,
    sfx_goal_2,
    sfx_gulp,
    sfx_point,
    sfx_spring,
    vox_omg,
    vox_oops,
    vox_swagg,
    vox_wow,
    vox_wtf,
    sfx_coin_jackpot,
    sfx_coin_loop,
    sfx_booster,
    sfx_coin_jackpot_2,
    sfx_count,
    sfx_get_coin,
    sfx_siren_loop,
    sfx_adpass_count,
    sfx_adpass_fly,
    sfx_adpass_get,
    sfx_adpass_jackpot,
    sfx_adpass_push,
    sfx_adpass_ticketout,
    sfx_bonusbox,
    sfx_bubble
}
