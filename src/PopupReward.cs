/*
 * Popup that shows the reward coin amount from SpecDataManager and pays it out when closed. A
 * ticket or a rewarded ad instead triggers the double coin reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupReward : Popup
{
	public static int rewardCoin = 0;

	public Text bonusCoinText;

	public override void OnEnable()
	{
		base.OnEnable();
		rewardCoin = SpecDataManager.GetRewardCoin();
		bonusCoinText.text = GameUtils.GetThousandCommaText(rewardCoin);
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
		// With a ticket, the reward is granted at once and one ticket is spent; without one, the
		// ad is shown and OnClickClose runs as its callback.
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

	public override void OnClickClose()
	{
		Debug.Log("OnClickClose 1");
		OnClickGet();
		
		base.OnClickClose();
	}
}
