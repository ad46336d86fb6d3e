/*
 * Shows the destroy force rounded to two decimals against a fixed 1000 maximum, and turns on the
 * game reward popup when closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupForceResult : Popup
{
    public Text forceValueText;
    public Text buttonText;

    public static int birdCoin = 0;
    public static int distanceCoin = 0;
    public static int rewardCoin = 0;

    public override void OnEnable()
    {
        base.OnEnable();

        buttonText.text = "retry";

        float maxForce = 1000f;

        // For example, force 123.456 gives Round(12345.6) = 12346, then / 100 = 123.46.
        forceValueText.text = Mathf.Round(GameDataManager.destroyForce * 100) / 100f + " / " + maxForce;
    }

    public void OnClickConfirm()
    {
        OnClickClose();
    }

    public override void OnClickClose()
    {
        UIManager.Instance.TurnOnGameRewardPopup();
        base.OnClickClose();
    }
}
