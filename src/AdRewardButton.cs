/*
 * Tints a reward-ad button white or gray every frame. LateUpdate polls the ad manager and network
 * reachability, then passes the resulting status to the virtual SetButtonStatus, which subclasses
 * override to tint more elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdRewardButton : MonoBehaviour
{
    public Image buttonImage;

    /// <summary>
    /// Only the image colour changes, and interactivity is left as it is. A missing image is
    /// skipped, and any other status leaves the colour unchanged.
    /// </summary>
    public virtual void SetButtonStatus(AdButtonStatus status)
    {
        switch (status)
        {
            case AdButtonStatus.Available:
                {
                    if (buttonImage != null)
                    {
                        buttonImage.color = Color.white;
                    }
                }
                break;

            case AdButtonStatus.Unavailable:
                {
                    if (buttonImage != null)
                    {
                        buttonImage.color = Color.gray;
                    }
                }
                break;

            default:
                break;
        }
    }

    void LateUpdate()
    {
        if (MonoSingleton<AdManager>.Instance.IsEnableFullAVIBanner() && Application.internetReachability != NetworkReachability.NotReachable)
        {
            SetButtonStatus(AdButtonStatus.Available);
        }
        else
        {
            SetButtonStatus(AdButtonStatus.Unavailable);
        }
    }
}
