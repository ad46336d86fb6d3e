/*
 * Shows the zero-based bird sprite on the icon and sizes the image to match it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeIcon : MonoBehaviour
{
    public Image iconImage;
    public void SetNoticeIcon(int zeroBasedBirdIndex)
    {
        this.iconImage.sprite = SpriteManager.Instance.birdsSpr[zeroBasedBirdIndex];
        this.iconImage.SetNativeSize();
    }
}
