// Stand-in for Ultimate Mobile's services: sign-in that connects locally and keeps the submitted scores per
// leaderboard, billing that answers unpaid (a purchase fails unless a test sets AnswerPaid), local
// notifications and sharing that record and print what they get.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected, OnPlayerDisconnected;
	static UM_GameServiceManager() { EngineLoop.OnReset(() => { OnPlayerConnected = null; OnPlayerDisconnected = null; }); }

	public UM_ConnectionState ConnectionSate { get; private set; } = UM_ConnectionState.UNDEFINED;
	/// <summary>Every score submitted while connected, per leaderboard id, in order.</summary>
	public readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();

	/// <summary>
	/// Connect marks the player connected and raises OnPlayerConnected before it returns in this
	/// stub, with no platform sign-in, unlike the real service, whose sign-in finishes later
	/// through the platform's game service.
	/// </summary>
	public void Connect()
	{
		ConnectionSate = UM_ConnectionState.CONNECTED;
		Debug.Log("UM_GameServiceManager: player connected");
		OnPlayerConnected?.Invoke();
	}

	public void Disconnect()
	{
		ConnectionSate = UM_ConnectionState.DISCONNECTED;
		Debug.Log("UM_GameServiceManager: player disconnected");
		OnPlayerDisconnected?.Invoke();
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		Debug.Log("UM_GameServiceManager: score " + score + " on '" + leaderboardId + "'" + (ConnectionSate == UM_ConnectionState.CONNECTED ? "" : " not sent (not connected)"));
		if (ConnectionSate != UM_ConnectionState.CONNECTED) return;
		if (!Scores.TryGetValue(leaderboardId, out var list)) Scores[leaderboardId] = list = new List<long>();
		list.Add(score);
	}

	public void ShowLeaderBoardsUI() => Debug.Log("UM_GameServiceManager: show all leaderboards");
	public void ShowLeaderBoardUI(string leaderboardId) => Debug.Log("UM_GameServiceManager: show leaderboard '" + leaderboardId + "'");
}

public class UM_InAppProduct
{
	public string id = "";
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product = new UM_InAppProduct();
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class UM_InAppPurchaseManager
{
	/// <summary>Only tests may set this: purchases then report success. Default: every purchase fails (unpaid).</summary>
	public static bool AnswerPaid;
	static UM_InAppPurchaseManager s_Client;
	static UM_InAppPurchaseManager() { EngineLoop.OnReset(() => s_Client = null); }
	public static UM_InAppPurchaseManager Client => s_Client ?? (s_Client = new UM_InAppPurchaseManager());

	public event Action<UM_BillingConnectionResult> OnServiceConnected;
	public event Action<UM_PurchaseResult> OnPurchaseFinished;
	public bool IsConnected { get; private set; }
	public readonly List<string> Purchases = new List<string>();

	/// <summary>
	/// Billing here connects at once and always reports success; the real manager learns the
	/// store's answer only later.
	/// </summary>
	public void Connect()
	{
		IsConnected = true;
		OnServiceConnected?.Invoke(new UM_BillingConnectionResult { isSuccess = true });
	}

	/// <summary>
	/// The result is raised before Purchase returns, with no store dialog, and its success is just
	/// the AnswerPaid switch; no payment is asked for.
	/// </summary>
	public void Purchase(string productId)
	{
		Purchases.Add(productId);
		Debug.Log("UM_InAppPurchaseManager: purchase '" + productId + "' " + (AnswerPaid ? "paid" : "not paid"));
		OnPurchaseFinished?.Invoke(new UM_PurchaseResult { isSuccess = AnswerPaid, product = new UM_InAppProduct { id = productId } });
	}
}

public class UM_NotificationController : Singleton<UM_NotificationController>
{
	int m_NextId;
	/// <summary>The notifications scheduled and not cancelled.</summary>
	public readonly List<(int id, string title, string message, int seconds)> Scheduled = new List<(int, string, string, int)>();

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		int id = ++m_NextId;
		Scheduled.Add((id, title, message, seconds));
		Debug.Log("UM_NotificationController: notification " + id + " in " + seconds + " s: " + title + " / " + message);
		return id;
	}

	public void CancelAllLocalNotifications()
	{
		Scheduled.Clear();
		Debug.Log("UM_NotificationController: all notifications cancelled");
	}
}

public static class UM_ShareUtility
{
	/// <summary>What was shared, as "Network: text".</summary>
	public static readonly List<string> Shared = new List<string>();
	static UM_ShareUtility() { EngineLoop.OnReset(Shared.Clear); }

	static void Share(string network, string text, Texture2D texture)
	{
		Shared.Add(network + ": " + text);
		Debug.Log("UM_ShareUtility: " + network + " share '" + text + "'" + (texture != null ? " with an image" : ""));
	}
	public static void TwitterShare(string status, Texture2D texture = null) => Share("Twitter", status, texture);
	public static void FacebookShare(string message, Texture2D texture = null) => Share("Facebook", message, texture);
	public static void InstagramShare(string message, Texture2D texture) => Share("Instagram", message, texture);
	public static void WhatsappShare(string message, Texture2D texture = null) => Share("Whatsapp", message, texture);
}

public static class UM_ExampleStatusBar
{
	static string s_Text = "";
	public static string text { get => s_Text; set { s_Text = value ?? ""; Debug.Log("UM_ExampleStatusBar: " + s_Text); } }
}
