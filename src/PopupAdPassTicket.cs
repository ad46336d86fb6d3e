using UnityEngine;
using UnityEngine.UI;

#if DORTERIA_FRAMEWORK
using DG.Tweening;
#endif

public class PopupAdPassTicket : Popup
{
    public Text titleText;
    public Text descText;
    public Text countText;
    public Image ticketImage;
    public Text priceText;

    public Underline underLine;

    public void Init(int buyIndex)
    {
        GameDataManager.playCountForPackagePopup = 0;
        GameDataManager.isTicketPopupOpenedThisTime = true;

        GamePlayManager.purchaseComplete = false;
        GamePlayManager.buyIndex = buyIndex;
        UIManager.Instance.TurnOnGumTicketUIOnly(); //투명한 배경을 강제 활성화

        float price = 4.98f;
        string countText = "50";
        switch (buyIndex)
        {
            case 4:
                titleText.text = LocalizationText.GetText("TICKET_PACK_TITLE_1");
                price = 4.98f;
                countText = "50";
                break;
            case 5:
                titleText.text = LocalizationText.GetText("TICKET_PACK_TITLE_2");
                price = 4.98f;
                countText = "50+50";
                break;
            case 6:
                titleText.text = LocalizationText.GetText("TICKET_PACK_TITLE_3");
                price = 9.98f;
                countText = "200";
                break;
        }

        descText.text = LocalizationText.GetText("TICKET_PACK_DESC");
        this.countText.text = countText;

        int sprOrder = Mathf.Max(0, buyIndex - 4);
        this.ticketImage.sprite = SpriteManager.Instance.ticketPackSpr[sprOrder];

        //Local price
        string localizedPriceString = "4.98USD";
        string currencyCode = "USD";

        string tempLocalizedPriceString = IAPManager.Instance.GetLocalizedPriceString(buyIndex);
        if (tempLocalizedPriceString != null)
            localizedPriceString = tempLocalizedPriceString;

        float tempPrice = IAPManager.Instance.GetLocalizedPrice(buyIndex);
        if (tempPrice > 0)
            price = tempPrice;

        string tempCurrencyCode = IAPManager.Instance.GetCurrencyCode(buyIndex);
        if (tempCurrencyCode != null)
            currencyCode = tempCurrencyCode;

        string currencyHalfPriceString = GameUtils.GetN2(price * 2) + currencyCode;
        string currencyPriceString = GameUtils.GetN2(price) + currencyCode;

        this.priceText.text = string.Empty;

        if (buyIndex == 6)
        {
            this.priceText.text = currencyHalfPriceString + "\n" + "<size=90>" + currencyPriceString + "</size>";
            underLine.SetRange(0, currencyHalfPriceString.Length);
        }
        else
        {
            if (localizedPriceString != null)
                this.priceText.text = localizedPriceString;
            underLine.SetRange(0, 0);
        }

        Debug.Log("PopupAdPassTicket / Init / buyIndex / " + buyIndex);
    }

    public override void OnClickClose()
    {
        if (UIManager.Instance.ticketMachinePanel.activeSelf == false && UIManager.Instance.gumPanel.activeSelf == false) //뽑기 사용하기를 통해 연 것이 아니면,
            UIManager.Instance.TurnOffGumTicketUIOnly();
        base.OnClickClose();
    }

    public void OnClick()
    {
        Debug.Log("On click PopupAdPassTicket");

        GamePlayManager.Instance.BuyProduct();
    }
}
