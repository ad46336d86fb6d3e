/*
 * Each frame, the lucky box button shows a countdown while time remains, or the open label once it
 * runs out. Get does nothing until the timer ends, then closes and opens the reward popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupLuckyBox : Popup
{
    public Text getButtonText;
    public Button GetButton;

    public override void OnEnable()
    {
        base.OnEnable();
    }

    public void OnClickGet()
    {
        Debug.Log("OnClickGet");
        int remainTime = TimeManager.Instance.GetLuckyBoxRemainTime();
        // A positive remaining time means the box is still locked, so the click is ignored.
        if (remainTime > 0)
        {
            return;
        }

        base.OnClickClose();
        UIManager.Instance.TurnOnPopup(PopupType.LuckyBoxReward);
    }

    public override void OnClickClose()
    {
        Debug.Log("OnClickClose 1");
        base.OnClickClose();
    }

    public void Update()
    {
        int remainTime = TimeManager.Instance.GetLuckyBoxRemainTime();
        if (remainTime > 0)
        {
            getButtonText.text = LocalizationText.GetText("REMAIN_TIME") + " " + GameUtils.GetTimeFormat(remainTime);
        }
        else
        {
            getButtonText.text = LocalizationText.GetText("LUCKY_BOX_OPEN_BUTTON");
        }
    }
}
