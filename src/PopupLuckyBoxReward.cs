/*
 * Popup that rolls one of four lucky box rewards when shown and pays it out when closed. Spending
 * a ticket or watching a rewarded ad instead triggers the double coin reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupLuckyBoxReward : Popup
{
	/// <summary>
	/// Static, so the value rolled in OnEnable is the amount that OnClickGet later pays.
	/// </summary>
	public static int rewardCoin = 0;

	public Text rewardDescText;
	public Text rewardCoinText;
	public Image rewardCoinImage;

	public override void OnEnable()
	{
		base.OnEnable();

		// Random.Range with ints excludes the upper bound, so index runs from 0 to 3, matching the
		// four luckyBoxRewardSpr slots.
		int index = Random.Range(0, 4);
		rewardCoinImage.sprite = SpriteManager.Instance.luckyBoxRewardSpr[index];
		rewardCoin = SpecDataManager.GetLuckyBoxRewardCoin(index);
		rewardCoinText.text = GameUtils.GetThousandCommaText(rewardCoin);		
		rewardDescText.text = string.Format(LocalizationText.GetText("LUCKY_BOX_REWARD_DESC"),
			GameUtils.GetThousandCommaText(rewardCoin));

		SoundManager.Instance.PlaySound(SoundType.sfx_bonusbox);
	}

	public void OnClickGet()
	{
		Debug.Log("OnClickGet");
		EffectManager.Instance.SpawnAllCoinEffs(rewardCoin);
		TimeManager.Instance.StartTimeData(TimeType.CoinBonus);	//광고 2배 보상

		base.OnClickClose();
	}

	public void OnClickAd()
	{
		Debug.Log("OnClickAd");
		if(SpecDataManager.CheckTicketBalance())
		{
			AppEventManager.Instance.SendAppEventTicketConsumed(1, AdRewardType.TimeDoubleCoin);
			SpecDataManager.UseTicket();

			EffectManager.Instance.SpawnCoinUseEff(transform.position, CoinUseEffectType.TicketEffect);	//이펙트
			AdManager.Instance.OnRewardDoubleCoin();

			OnClickClose();
		}
		else
		{
			AdManager.Instance.ShowRewardAVIAd(AdRewardType.TimeDoubleCoin, OnClickClose);
		}
	}

	/// <summary>
	/// Every close pays out through OnClickGet, including the ticket path and the ad callback in
	/// OnClickAd.
	/// </summary>
	public override void OnClickClose()
	{
		Debug.Log("OnClickClose 1");
		OnClickGet();
		
		base.OnClickClose();
	}
}
