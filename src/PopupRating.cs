/*
 * Rating popup: tapping rate records RATING_SHOWN in ObscuredPrefs, opens the store page and
 * closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class PopupRating : Popup 
{
	private string rateStoreUrl = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";

	public override void OnClickClose()
	{
		base.OnClickClose();
	}

	public void OnClickRating()
	{
		ObscuredPrefs.SetBool("RATING_SHOWN", true);

		Application.OpenURL(rateStoreUrl);
		OnClickClose();
	}
}
