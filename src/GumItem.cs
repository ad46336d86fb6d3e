using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One gum of the gum panel. SetGumItem draws it; OnClick buys an Active coin gum, shows the ad of
/// an Active ad gum, equips an owned gum, and does nothing for the equipped or an Inactive gum.
/// </summary>
public class GumItem : MonoBehaviour
{
    public Text nameText;
    public Text descText;
    public Text priceText;
    public Text adCountText;
    public Text stateText;
    public Image iconImage;

    public GameObject coinSet;
    public GameObject adSet;
    public GameObject equipMark;
    public GameObject possessMark;
    public GameObject inactiveCover;

    public GumItemState state;
    public GumItemPayType payType;
    public int index;

    private GumPanel panel;

    public void SetGumItem(GumItemState state, GumPanel panel, int index, GumItemPayType payType)
    {
        this.state = state;
        this.panel = panel;
        this.index = index;
        this.payType = payType;

        nameText.text = SpecDataManager.GetGumName(index);
        descText.text = SpecDataManager.GetGumDesc(index);
        iconImage.sprite = SpriteManager.Instance.GetGumIconSpr(index);

        // An owned gum shows neither its price nor its ad count.
        bool owned = state == GumItemState.Possess || state == GumItemState.Equip;
        coinSet.SetActive(owned == false && payType == GumItemPayType.Coin);
        adSet.SetActive(owned == false && payType == GumItemPayType.Ad);
        equipMark.SetActive(state == GumItemState.Equip);
        possessMark.SetActive(state == GumItemState.Possess);
        inactiveCover.SetActive(state == GumItemState.Inactive);

        priceText.text = GameUtils.GetThousandCommaText(SpecDataManager.getGumPrice(index));
        adCountText.text = GameDataManager.gumAdRemainCountArr[index].ToString();
        stateText.text = GetStateText();
    }

    /// <summary>
    /// GUM_STATE_LOCKED, _BUY, _AD, _OWNED or _EQUIPPED from the text table.
    /// </summary>
    private string GetStateText()
    {
        string key;
        switch (state)
        {
            case GumItemState.Active:
                key = payType == GumItemPayType.Ad ? "GUM_STATE_AD" : "GUM_STATE_BUY";
                break;
            case GumItemState.Possess:
                key = "GUM_STATE_OWNED";
                break;
            case GumItemState.Equip:
                key = "GUM_STATE_EQUIPPED";
                break;
            default:
                key = "GUM_STATE_LOCKED";
                break;
        }

        return LocalizationText.GetText(key);
    }

    public void OnClick()
    {
        Debug.Log("GumItem / " + index + " / " + state + " / " + payType);

        switch (state)
        {
            case GumItemState.Active:
                if (payType == GumItemPayType.Coin)
                {
                    BuyWithCoin();
                }
                else
                {
                    AdManager.tempGumIndex = index;
                    AdManager.Instance.ShowRewardAVIAd(AdRewardType.GumShop);
                }
                break;
            case GumItemState.Possess:
                Equip();
                break;
        }
    }

    /// <summary>
    /// An Active coin gum is one the wallet covers. The lobby saves the purchase.
    /// </summary>
    private void BuyWithCoin()
    {
        GameDataManager.coin -= SpecDataManager.getGumPrice(index);
        UIManager.Instance.RefreshUpgradeButtons();
        GameDataManager.gumPossessArr[index] = 1;
        EffectManager.Instance.SpawnCoinUseEff(transform.position, CoinUseEffectType.CoinEffect);

        panel.RefreshGumItems();
    }

    /// <summary>
    /// The panel's refresh also puts the new skin on the player.
    /// </summary>
    private void Equip()
    {
        AppEventManager.Instance.SendAppEventGumChanged(GameDataManager.gumEquipIndex, index);
        GameDataManager.gumEquipIndex = index;

        panel.RefreshGumItems();
    }
}
