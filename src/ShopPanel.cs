/*
 * Fills the shop price labels from IAP localized price strings by array position. Each product
 * button starts a purchase through GamePlayManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : MonoBehaviour
{
    public Text[] priceText;

    public void Init()
    {
        // The completion flag is cleared whenever the shop opens.
        GamePlayManager.purchaseComplete = false;
        for (int i = 0; i < priceText.Length; i++)
        {
            // Label i uses the price of product i, matching the buyIndex set by the buttons. A
            // null price leaves the label's existing text.
            var tempPrice = IAPManager.Instance.GetLocalizedPriceString(i);
            if (tempPrice != null)
            {
                priceText[i].text = tempPrice;
            }
        }
    }

    private void OnDisable()
    {

    }

    public void OnClickProduct1()
    {
        Debug.Log("1");
        // BuyProduct takes no argument, so the static buyIndex must be set before calling it.
        GamePlayManager.buyIndex = 0;
        GamePlayManager.Instance.BuyProduct();
    }

    public void OnClickProduct2()
    {
        Debug.Log("2");
        GamePlayManager.buyIndex = 1;
        GamePlayManager.Instance.BuyProduct();
    }

    public void OnClickProduct3()
    {
        Debug.Log("3");
        GamePlayManager.buyIndex = 2;
        GamePlayManager.Instance.BuyProduct();
    }

    public void OnClickProduct4()
    {
        Debug.Log("4");
        GamePlayManager.buyIndex = 3;
        GamePlayManager.Instance.BuyProduct();
    }
}
