using UnityEngine;

/// <summary>
/// The "new" mark on the gum shop button: shown while a gum that is not owned can be had now, that
/// is an ad gum or a coin gum the wallet covers.
/// </summary>
public class IconNew : MonoBehaviour
{
    public GameObject newMark;

    /// <summary>
    /// Gums unlocked by watching an ad, as in GumPanel.
    /// </summary>
    static readonly int[] adGumIndexes = { 2, 4, 6, 8, 10, 14, 15, 16, 17 };

    public void Refresh()
    {
        newMark.SetActive(HasGumToGet());
    }

    static bool HasGumToGet()
    {
        for (int i = 0; i < GameDataManager.gumPossessArr.Length; i++)
        {
            if (GameDataManager.gumPossessArr[i] == 1)
            {
                continue;
            }

            if (System.Array.IndexOf(adGumIndexes, i) >= 0 || GameDataManager.coin >= SpecDataManager.getGumPrice(i))
            {
                return true;
            }
        }

        return false;
    }
}
