/*
 * Fills one result row. It sets the count text ("x3", or blank when count is -1) and the coin
 * amount, and takes the icon from the sprite manager by zero-based index at native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class BirdResult : MonoBehaviour {

    public Image iconImage;
    public Text countText;
    public Text coinText;

    public void SetBirdResult(int zeroBasedBirdIndex, int count, int coin)
    {
        if (count == -1)
        {
            countText.text = string.Empty;
        }
        else
        {
            countText.text = "x" + count;
        }
        coinText.text = coin.ToString();

        iconImage.sprite = MonoSingleton<SpriteManager>.Instance.birdsSpr[zeroBasedBirdIndex];
        iconImage.SetNativeSize();
        // Icon 4 is shrunk to 70% after native sizing. Every other icon is reset to full scale so
        // an earlier 0.7 does not carry over.
        if (zeroBasedBirdIndex == 4)
        {
            iconImage.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
        else
        {
            iconImage.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
}
