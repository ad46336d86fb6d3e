/*
 * Extends the ad button tinting to several images and texts. The inherited LateUpdate still picks
 * the status each frame, and this override applies it. When available, normal elements turn white
 * and "pink" elements take the sprite manager's booster ad colour. When unavailable, everything
 * turns gray.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterAdRewardButton : AdRewardButton
{
    public Image[] targetImages;
    public Image[] pinkTargetImages;
    public Text targetText;
    public Text pinkTargetText;

    // override
    public override void SetButtonStatus(AdButtonStatus status)
    {
        switch (status)
        {
            case AdButtonStatus.Available:
                {
                    // Null slots are skipped, but both arrays must be assigned because their
                    // Length is read every frame.
                    for (int i=0; i<targetImages.Length; ++i)
                    {
                        if (targetImages[i] != null)
                        {
                            targetImages[i].color = Color.white;
                        }                        
                    }

                    for(int i=0; i<pinkTargetImages.Length; ++i)
                    {
                        if (pinkTargetImages[i] != null)
                        {
                            pinkTargetImages[i].color = MonoSingleton<SpriteManager>.Instance.boosterAdTextColor;
                        }
                    }

                    if(targetText != null)
                    {
                        targetText.color = Color.white;
                    }

                    if(pinkTargetText != null)
                    {
                        pinkTargetText.color = MonoSingleton<SpriteManager>.Instance.boosterAdTextColor;
                    }
                }
                break;

            // Unavailable treats pink and normal elements alike. That is why the Available branch
            // has to set the pink colour again explicitly.
            case AdButtonStatus.Unavailable:
                {
                    for (int i = 0; i < targetImages.Length; ++i)
                    {
                        if (targetImages[i] != null)
                        {
                            targetImages[i].color = Color.gray;
                        }
                    }

                    for (int i = 0; i < pinkTargetImages.Length; ++i)
                    {
                        if (pinkTargetImages[i] != null)
                        {
                            pinkTargetImages[i].color = Color.gray;
                        }
                    }

                    if (targetText != null)
                    {
                        targetText.color = Color.gray;
                    }

                    if (pinkTargetText != null)
                    {
                        pinkTargetText.color = Color.gray;
                    }
                }
                break;

            // Other statuses leave all colours as they were.
            default:
                break;
        }
    }
}
