/*
 * Settings panel whose Init only refreshes both sound toggle components.
 */
using UnityEngine;

public class SettingPanel : MonoBehaviour
{
    public SoundToggleOn soundToggleOn;
    public SoundToggleOff soundToggleOff;
    public void Init()
    {
        RefreshSoundToggle();
    }

    public void RefreshSoundToggle()
    {
        soundToggleOn.RefreshToggle();
        soundToggleOff.RefreshToggle();
    }
}
