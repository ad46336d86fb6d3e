/*
 * On Start, replaces an attached Text's content with the lookup for localizedText when the result
 * is non-empty, and always applies the localized font.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
	public string localizedText;

	void Start()
	{
		if (GetComponent<Text>() != null) {
			string localizationResult = LocalizationText.GetText(localizedText);
			
			if (string.IsNullOrEmpty(localizationResult) == false) {
				GetComponent<Text>().text = localizationResult;
			}

			GetComponent<Text>().font = MonoSingleton<SpriteManager>.Instance.localizedFont;
		}
	}
}
