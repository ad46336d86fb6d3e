/*
 * Loads the game's data tables from a saved copy or a bundled text asset, then checks a remote
 * Firebase database for a newer version. ReadLocalTables fills DBDatas in Init, and Start begins
 * the network check. connectFirebaseDB fetches only the header. When the server's DataVersion is
 * higher, it downloads the full database, saves it to prefs and to a file, and parses it into
 * DBDatas. Either way, the first-launch popup check runs after the network step ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class JsonTables
{
	public JsonTableHeader header;
	public JsonTableUpgrade upgrade;
	public JsonTableDistribution distribution;
	/// <summary>
	/// Each row is a list of mixed values in column order; ProcessData turns the rows into
	/// JsonTableObjects and JsonTableGums keyed by their first column.
	/// </summary>
	public List<List<object>> objects;
	public List<List<object>> gums;

	/// <summary>
	/// Not part of the JSON; rebuilt by ProcessData every time DBDatas is replaced.
	/// </summary>
	[System.NonSerialized]
	public Dictionary<int, JsonTableObjects> dicObjects = new Dictionary<int, JsonTableObjects>();

	[System.NonSerialized]
	public Dictionary<int, JsonTableGums> dicGums = new Dictionary<int, JsonTableGums>();
}

[System.Serializable]
public class JsonTableHeader
{
	public int DataVersion;
	public int ConstantFeetPerUnity;
	public float InitialSpitPower;
	public float ConstantMinSpitPowerRatio;
	public float ConstantCoinPerDistance;
	public float ConstantCoinScalingFactor;
	public float InitialCoinPerSecondAway;
	public int MinTimeCoinEarnAway;
	public int MaxTimeCoinEarnAway;
	public int ConstantGridCountNoObject;
	public float GravityScale;
	public float AirResistanceFactor;
	public float MinAirResistancePoint;
	public int EnableBanner;
	public int EnableInterstitial;
	public int EnableRewardAd;
	public int EnableGdprNotice;
}

[System.Serializable]
public class JsonTableUpgrade
{
	public int PowerUpgradeCostA0;
	public int PowerUpgradeCostB0;
	public int PowerUpgradeCostD;

	public int ScaleUpgradeCostA0;
	public int ScaleUpgradeCostB0;
	public int ScaleUpgradeCostD;

	public int CoinUpgradeCostA0;
	public int CoinUpgradeCostB0;
	public int CoinUpgradeCostD;

	public float PowerUpgradeIncrement;
	public float ScaleUpgradeIncrement;
	public float CoinUpgradeIncrement;
}

[System.Serializable]
public class JsonTableDistribution
{
	public int ObjectDistFuncCoef_N;
	public int ObjectDistFuncCoef_D;
	public int ObjectDistFuncCoef_X;

	public float ObjectAdjustFuncCoef_C;
	public float ObjectAdjustFuncCoef_K;
}

[System.Serializable]
public class JsonTableObjects 
{
	public int Index;
	public string Name;
	public int CoinBonus;
	public int MinGridCountX;
	public int MinGridCountY;
	public int MaxGridCountY;
	public int MaxGridCountX;

	/// <summary>
	/// Columns are read by position, in the order Index, Name, CoinBonus, MinGridCountX,
	/// MinGridCountY, then MaxGridCountY before MaxGridCountX; each cast needs the value boxed as
	/// that exact type.
	/// </summary>
	public JsonTableObjects(List<object> jsonObject)
	{
		Index = (int)jsonObject[0];
		Name = (string)jsonObject[1];
		CoinBonus = (int)jsonObject[2];
		MinGridCountX = (int)jsonObject[3];
		MinGridCountY = (int)jsonObject[4];
		MaxGridCountY = (int)jsonObject[5];
		MaxGridCountX = (int)jsonObject[6];
	}
}

[System.Serializable]
public class JsonTableGums
{
	public int Index;
	public string Name;
	public int Price;

	public JsonTableGums(List<object> jsonGum)
	{
		Index = (int)jsonGum[0];
		Name = (string)jsonGum[1];
		Price = (int)jsonGum[2];
	}
}

public class DataManager : MonoSingleton<DataManager>
{
	public static readonly string FirebaseDBUrl = "https://YOUR_FIREBASE_DB.firebaseio.com/";

	public JsonTables DBDatas;

	public override void Init()
	{
		base.Init();

		ReadLocalTables();
	}

	void Start()
	{
		GameServiceManager.Init();
		ConnectDB();
	}

	public void ConnectDB()
	{
		StartCoroutine(connectFirebaseDB());
	}

	IEnumerator connectFirebaseDB()
	{
		WWW wwwfirebaseDBConnecting = new WWW(FirebaseDBUrl + "header" + ".json");
		yield return wwwfirebaseDBConnecting;
			
		if(wwwfirebaseDBConnecting.error == null)
		{
			Debug.Log("get data");
			// Read before the header is overwritten, so the comparison uses the locally loaded
			// version.
			int oldVersion = DBDatas.header.DataVersion;
			JsonTableHeader serverHeaderData = JsonReader.Deserialize<JsonTableHeader>(wwwfirebaseDBConnecting.text);
			int newVersion = serverHeaderData.DataVersion;

			// The server header replaces the local one even when its version is not newer.
			DBDatas.header = serverHeaderData;

			if(newVersion > oldVersion)
			{
				Debug.Log("old version : " + DBDatas.header.DataVersion);
				yield return StartCoroutine(WaitNetworkGetFirebaseDBData());
				Debug.Log("new version : " + DBDatas.header.DataVersion);
			}
		}
		else
		{
			Debug.LogWarning("Need network");
		}

        // Runs whether the download succeeded, failed or was skipped.
        GamePlayManager.Instance.CheckPopupWhenFirstAppLaunch();
	}

	IEnumerator WaitNetworkGetFirebaseDBData()
	{
		WWW www = new WWW(FirebaseDBUrl + ".json");
		yield return www;

		if(www.error == null)
		{
			// Stored under "Table" so ReadLocalTables prefers this copy on the next launch.
			ObscuredPrefs.SetString("Table", www.text);
			SaveFile(www.text);
			ProcessData(www.text);
		}
	}

	private void ProcessData(string jsonText)
	{
		if(!string.IsNullOrEmpty(jsonText))
		{
			// Replaces the whole table set, so the dictionaries start empty and are refilled
			// below; a duplicate Index keeps the last row.
			DBDatas = JsonReader.Deserialize<JsonTables>(jsonText);
			foreach(List<object> obj in DBDatas.objects)
			{
				int index = (int)obj[0];
				DBDatas.dicObjects[index] = new JsonTableObjects(obj);
			}

			// The gum table may be absent from the JSON, leaving this list null.
			if(DBDatas.gums != null)
			{
				foreach(List<object> gum in DBDatas.gums)
				{
					int index = (int)gum[0];
					DBDatas.dicGums[index] = new JsonTableGums(gum);
				}
			}
		}
	}

	public void ReadLocalTables()
	{
		string jsonString = string.Empty;

		// A saved download wins over the bundled asset; only an empty or missing entry falls back
		// to the text asset.
		jsonString = ObscuredPrefs.GetString("Table", string.Empty);
		if(string.IsNullOrEmpty(jsonString))
		{
			TextAsset textAsset = Resources.Load<TextAsset>("Tables/MainTable");
			jsonString = textAsset.text;
		}

		ProcessData(jsonString);
	}

	static public void SaveFile(string jsonData)
	{
		try
		{
			if(string.IsNullOrEmpty(jsonData))
			{
				return;
			}

			// Writes into the Resources folder under Application.dataPath; any IO error is only
			// logged.
			string localFilePath = Application.dataPath + "/Resources/Tables/MainTable.txt";

			if (File.Exists (localFilePath)) 
			{
				File.Delete(localFilePath);
			}

			File.WriteAllText(localFilePath, jsonData);
		}
		catch(System.Exception e)
		{
			Debug.Log(e.Message);
		}
	}
}
