/*
 * Each handler opens the ad pass ticket popup and initialises it with a fixed value of 4, 5 or 6.
 * The cast expects the UI manager to return that popup type, and a null result is skipped.
 */
using UnityEngine;
using DG.Tweening;

public class CheatButton : ButtonBase {

    public void OnClickCheat1()
    {
        PopupAdPassTicket popup = (PopupAdPassTicket)MonoSingleton<UIManager>.Instance.TurnOnPopup(PopupType.AdPassTicket);
        if (popup != null)
        {
            popup.Init(4);
        }
    }

    public void OnClickCheat2()
    {
        PopupAdPassTicket popup = (PopupAdPassTicket)MonoSingleton<UIManager>.Instance.TurnOnPopup(PopupType.AdPassTicket);
        if (popup != null)
        {
            popup.Init(5);
        }
    }

    public void OnClickCheat3()
    {
        PopupAdPassTicket popup = (PopupAdPassTicket)MonoSingleton<UIManager>.Instance.TurnOnPopup(PopupType.AdPassTicket);
        if (popup != null)
        {
            popup.Init(6);
        }
    }
}
