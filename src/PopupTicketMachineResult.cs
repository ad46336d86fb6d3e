/*
 * Result popup for the ticket machine; SetPopup only stores the count, and neither the image nor
 * the text is updated here.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupTicketMachineResult : Popup
{
	public Image rewardImage;
	public Text countText;

	public int resultCount;

	public override void OnEnable()
	{
		base.OnEnable();
	}

	public void SetPopup(int resultCount)
	{
		this.resultCount = resultCount;
	}

	public void OnClick()
	{

	}

	public override void OnClickClose()
	{
		base.OnClickClose();
	}
}
