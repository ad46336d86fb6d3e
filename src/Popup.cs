/*
 * Base for popups. On enable it grows from 0.1 to the screen scale ratio over 0.1 seconds and
 * hides the banner ad. Closing is routed through UIManager.
 */
using UnityEngine;
using DG.Tweening;

public class Popup : MonoBehaviour
{
    public virtual void OnEnable()
    {
        float ratio = GameUtils.GetScaleRatio();

        // Scale is reset to 0.1 first, so every reopening replays the grow tween.
        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        transform.DOScale(new Vector3(1 * ratio, 1 * ratio, 1 * ratio), 0.1f);

        AdManager.Instance.HideBanner();

    }

    public void OnDisable()
    {

    }

    public virtual void OnClickClose()
    {
        Debug.Log("OnClickClose 2");
        UIManager.Instance.TurnOffCurrentPopup();
    }
}
