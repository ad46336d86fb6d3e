/*
 * Reports app starts, resumes and completed purchases to a log server. Each request builds a body
 * with the device ID and the advertising ID, serializes it to JSON and posts it as the form field
 * "reqData". Replies are not read; only errors are logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using System.Security.Cryptography;

[System.Serializable]
public class NetReqCommon
{
	/// <summary>
	/// These defaults are sent unless a request overwrites them; byEvent stays empty for purchase
	/// reports.
	/// </summary>
	public string platform = "android";
	public string project = "gf";
	public string deviceId = "test";
	public string adId = string.Empty;
	public string byEvent = string.Empty;
}

[System.Serializable]
public class NetReqData
{
	public string price = string.Empty;
	public string order_id = string.Empty;
	public string receipt = string.Empty;
}

[System.Serializable]
public class NetReqBody
{
	public NetReqCommon COMMON = new NetReqCommon();
}

public class NetReqBodyForInappComplete
{
	public NetReqCommon COMMON = new NetReqCommon();
	public NetReqData DATA = new NetReqData();
}

[System.Serializable]
public class NetRecvCommon
{
	public string result;
}

public class GameServerLogManager : MonoSingleton<GameServerLogManager>
{
	public static readonly string Url = "https://logserver.example/api/";
	public static readonly string UrlForInappComplete = "https://logserver.example/api/payment";
	public string AdvertisingID;

	private void Start() 
	{
		// The advertising ID arrives through a callback, so any request sent before it fires
		// carries whatever AdvertisingID held at that moment.
		Application.RequestAdvertisingIdentifierAsync((string advertisingId, bool trackingEnabled, string error) => 
        {
			Debug.Log("advertisingId " + advertisingId + " " + trackingEnabled + " " + error);
			AdvertisingID = advertisingId;
		});

		StartCoroutine(connectGameServer(true));
	}

	void OnApplicationPause(bool pause)
	{
		if(!pause)
		{
	        // Only resuming sends a report; pausing sends nothing.
	        StartCoroutine(connectGameServer(false));
		}
	}

	IEnumerator connectGameServer(bool isAppStart)
	{
		NetReqBody body = new NetReqBody();
		// "first" marks the launch report from Start, and "resume" marks the one from
		// OnApplicationPause.
		body.COMMON.byEvent = isAppStart ? "first" : "resume";
		body.COMMON.deviceId = SystemInfo.deviceUniqueIdentifier;
		body.COMMON.adId = AdvertisingID;

		Debug.LogWarning(JsonWriter.Serialize(body));

		var wwwForm = new WWWForm();
		wwwForm.AddField("reqData", JsonWriter.Serialize(body));

		// Passing a form makes WWW send a POST.
		WWW www = new WWW(Url, wwwForm);
		yield return www;

		if (www.isDone && string.IsNullOrEmpty(www.error))
	    {
	    }
	    else
	    {
	        Debug.LogWarning(www.error);
	    }
	}

	/// <summary>
	/// Returns a coroutine, so callers must run it with StartCoroutine; the price, order and
	/// receipt strings go into DATA unchanged.
	/// </summary>
	public IEnumerator connectGameServerForInappComplete(string price, string order_id, string receipt)
	{
		NetReqBodyForInappComplete body = new NetReqBodyForInappComplete();
		body.COMMON.deviceId = SystemInfo.deviceUniqueIdentifier;
		body.COMMON.adId = AdvertisingID;
		body.DATA.price = price;		
		body.DATA.order_id = order_id;		
		body.DATA.receipt = receipt;		

		Debug.LogWarning(JsonWriter.Serialize(body));

		var wwwForm = new WWWForm();
		wwwForm.AddField("reqData", JsonWriter.Serialize(body));

		WWW www = new WWW(UrlForInappComplete, wwwForm);
		yield return www;

		if (www.isDone && string.IsNullOrEmpty(www.error))
	    {
	    }
	    else
	    {
	        Debug.LogWarning(www.error);
	    }
	}
}
