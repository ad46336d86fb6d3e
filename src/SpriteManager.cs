/*
 * Holds the sprites, colors, skeleton data and font that UI code looks up. Start loads the layered
 * background sprites from Resources by file name. GetGumIconSpr falls back to the first icon for
 * indexes past the end.
 */
using UnityEngine;
using Spine.Unity;

public class SpriteManager : MonoSingleton<SpriteManager>  
{
	public Sprite[] birdsSpr;
	public Sprite[] gumIconSpr;
	public Sprite coinSpr;
	public Sprite ticketSpr;
	public Sprite[] ticketPackSpr;
	public Sprite[] planetSpr;
	public Sprite starSpr;

	public Sprite[] luckyBoxRewardSpr = new Sprite[4];

	public Color BoostTextYellow;
	
	public Sprite[] cloudSpr;

	public Color boosterAdTextColor;
	public Sprite boosterAreaOn;

	public SkeletonDataAsset[] birdSkeletonData;

	public Font localizedFont;

	public Sprite[] backgroundDepth1Spr = new Sprite[2];
	public Sprite[,] backgroundDepth2Spr = new Sprite[2, 2];
	public Sprite[,] backgroundDepth3Spr = new Sprite[2, 2];
	public Sprite[,] backgroundDepth4Spr = new Sprite[2, 2];

	/// <summary>
	/// Only "EN" and "KR" load a font; any other code leaves localizedFont as it was.
	/// </summary>
	public void InitLocalizedFont(string language)
	{
		if(language == "EN")
		{
			localizedFont = Resources.Load<Font>("RifficFree-Bold");
		}
		else if(language == "KR")
		{
			localizedFont = Resources.Load<Font>("BMJUA");
		}
	}

	void Start()
	{	
		CachePrefabs();
	}

	private void CachePrefabs()
	{
		backgroundDepth1Spr = new Sprite[2];
		backgroundDepth2Spr = new Sprite[2, 2];
		backgroundDepth3Spr = new Sprite[2, 2];
		backgroundDepth4Spr = new Sprite[2, 2];

		for(int i = 0;i < 2; i++)
		{
			// Depth 1 has one sprite per type, named from type i to the same type; for example, i
			// = 1 loads "bg_depth_1_type_2to2".
			backgroundDepth1Spr[i] = Resources.Load<Sprite>("bg_depth_1_type_" + (i + 1) + "to" + (i + 1));

			for(int j = 0; j < 2; j++)
			{
				// Deeper layers cover every type pair; for example, i = 0, j = 1 loads
				// "bg_depth_2_type_1to2".
				backgroundDepth2Spr[i, j] = Resources.Load<Sprite>("bg_depth_2_type_" + (i + 1) + "to" + (j + 1));
				backgroundDepth3Spr[i, j] = Resources.Load<Sprite>("bg_depth_3_type_" + (i + 1) + "to" + (j + 1));
				backgroundDepth4Spr[i, j] = Resources.Load<Sprite>("bg_depth_4_type_" + (i + 1) + "to" + (j + 1));
			}
		}

	}

	public Sprite GetGumIconSpr(int index)
	{
		// Any index at or past the end returns icon 0.
		if(index < gumIconSpr.Length)
		{
			return gumIconSpr[index];
		}
		
		return gumIconSpr[0];
	}
}
