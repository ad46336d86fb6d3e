/*
 * Builds and refreshes the gum selection strip. Init creates the 18 gum item views once, refreshes
 * them, then sizes the scroll content and scrolls it to the equipped gum. RefreshGumItems works
 * out each gum's pay type and whether it is affordable, and writes that flag back into
 * GameDataManager.gumActiveArr. It then gives each item an Equip, Possess, Active or Inactive
 * state. Last, it applies the equipped gum's skin to the player skeleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class GumPanel : MonoBehaviour
{
    public GameObject gumItemPrefab;
    public Transform gridRoot;
    public RectTransform contentRt;
    public List<GumItem> gumItems = new List<GumItem>();

    public void Init()
    {
        // Items are only instantiated while the list is empty, so repeated Init calls reuse the
        // same 18 views.
        if (gumItems.Count == 0)
        {
            for (int i = 0; i < 18; i++)
            {
                GameObject newItem = Instantiate(gumItemPrefab);
                newItem.transform.SetParent(gridRoot);
                // Scale is reset after reparenting, because SetParent keeps world scale by default
                // and would otherwise distort the item under the grid.
                newItem.transform.localScale = Vector3.one;
                gumItems.Add(newItem.GetComponent<GumItem>());
            }
        }

        RefreshGumItems();

        // Each slot is treated as 550 units wide, so equipping index 3 moves the content to x =
        // -1650.
        float destinationX = -550 * GameDataManager.gumEquipIndex;

        float widthVal = 11100f;
        // The content width is fixed at 11100 and does not depend on the item count.
        contentRt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthVal);

        Debug.Log("************** / " + destinationX);
        contentRt.localPosition = new Vector3(destinationX, 0, 0);
    }

    public void RefreshGumItems()
    {
        UIManager.Instance.RefreshGumIcon();

        for (int i = 0; i < gumItems.Count; i++)
        {
            GumItemPayType payType = GumItemPayType.Coin;
            // Indices 2, 4, 6, 8, 10, 14, 15, 16 and 17 are paid with ads, and all others cost
            // coins.
            if (i == 2 || i == 4 || i == 6 || i == 8 || i == 10 || i == 14 || i == 15 || i == 16 || i == 17)
                payType = GumItemPayType.Ad;

            // Coin gums are active only when the current coin total covers the price from
            // SpecDataManager, while ad gums are always active.
            if (payType == GumItemPayType.Coin)
            {
                if (GameDataManager.coin >= SpecDataManager.getGumPrice(i))
                {
                    GameDataManager.gumActiveArr[i] = 1;
                }
                else
                {
                    GameDataManager.gumActiveArr[i] = 0;
                }
            }
            else
            {
                GameDataManager.gumActiveArr[i] = 1;
            }

            // Ownership takes priority. An owned gum shows Equip or Possess, and only unowned gums
            // use the active flag set above.
            if (GameDataManager.gumPossessArr[i] == 1)
            {
                if (GameDataManager.gumEquipIndex == i)
                {
                    gumItems[i].SetGumItem(GumItemState.Equip, this, i, payType);
                }
                else
                {
                    gumItems[i].SetGumItem(GumItemState.Possess, this, i, payType);
                }
            }
            else
            {
                if (GameDataManager.gumActiveArr[i] == 0)
                {
                    gumItems[i].SetGumItem(GumItemState.Inactive, this, i, payType);
                }
                else
                {
                    gumItems[i].SetGumItem(GumItemState.Active, this, i, payType);
                }
            }
        }

        // The skin is applied after the loop, so it follows the current equipped index.
        GamePlayManager.Instance.skeletonAnimationPlayer.skeleton.SetSkin(GameUtils.GetCurrentGumSkinName());
    }
}
