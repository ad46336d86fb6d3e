/*
 * Base for buttons that play a click sound and fire a "button_click" animator trigger on every
 * press. Start wires both to the Button when one is present.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonBase : MonoBehaviour
{
    /// <summary>
    /// A subclass that overrides Start must call this to keep the wiring.
    /// </summary>
    public virtual void Start()
    {
        if (GetComponent<Button>() != null)
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                PlayClickSound();

                PlayButtonAni();
            });
        }        
    }

    public virtual void PlayClickSound()
    {
        MonoSingleton<SoundManager>.Instance.PlaySound(SoundType.sfx_click);
    }

    public void PlayButtonAni()
    {
        Animator btnAni = GetComponent<Animator>();

        if (btnAni != null)
        {
            btnAni.SetTrigger("button_click");
        }
    }
}
