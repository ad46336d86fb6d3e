/*
 * Copies the CM_main banner texture into the RawImage each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossPromotionImage : MonoBehaviour 
{
	public RawImage ImageBanner;

	private void OnEnable ()
	{
		ImageBanner.texture = CM_main.instance.CM_LageBanner;
	}
}
