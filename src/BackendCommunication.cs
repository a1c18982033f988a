using System;
using System.Collections;
using System.IO;
using PrizeDropSystem;
using Services;
using UnityEngine;

/// <summary>
/// The game's client for its backend server: device check, connection probe, code redemption,
/// reward claims and prize-drop entries. Each coroutine waits a frame for its answer and then
/// calls exactly one of its callbacks.
/// </summary>
public static class BackendCommunication
{
	private const string DEVICE_ID_KEY = "BackendDeviceId";

	private static readonly BackendError NoConnectionError = new BackendError("NOCONNECTION", "Could not connect to the server");

	/// <summary>
	/// This install's id, made once and kept in PlayerPrefs.
	/// </summary>
	private static string DeviceId
	{
		get
		{
			string id = PlayerPrefs.GetString(DEVICE_ID_KEY, string.Empty);
			if (string.IsNullOrEmpty(id))
			{
				id = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString(DEVICE_ID_KEY, id);
			}
			return id;
		}
	}

	/// <summary>
	/// Fire-and-forget: registers this device with the server. A failure is only logged.
	/// </summary>
	public static void CheckDevicePhoneId()
	{
		try
		{
			BackendServer.Answer answer = BackendServer.CheckDevice(DeviceId);
			if (!answer.Ok)
			{
				Debug.LogWarningFormat("Device check refused: {0}", answer);
			}
		}
		catch (IOException e)
		{
			Debug.LogWarningFormat("Device check failed: {0}", e.Message);
		}
	}

	/// <summary>
	/// Probes the server; calls onConnected if it answers, else onNoConnection.
	/// </summary>
	public static IEnumerator CheckInternet(Action onConnected, Action onNoConnection)
	{
		yield return null;

		bool connected;
		try
		{
			connected = BackendServer.Ping().Ok;
		}
		catch (IOException)
		{
			connected = false;
		}

		if (connected)
		{
			onConnected();
		}
		else
		{
			onNoConnection();
		}
	}

	/// <summary>
	/// Enters the player into the current prize drop. An earlier entry by the same email or
	/// device fails with the shortcode "SWEEPENTERED".
	/// </summary>
	public static IEnumerator Sweepstake(string userName, string email, int age, Action onSuccess, Action<BackendError> onError)
	{
		int dropNumber = PrizeDrops.CurrentPrizeDropTime.Number;
		string deviceId = DeviceId;
		return Send(() => BackendServer.EnterSweepstake(dropNumber, deviceId, userName, email, age), answer => onSuccess(), onError);
	}

	/// <summary>
	/// Redeems a product code (in its 4-5-4 form) for this device; onSuccess gets the index of the
	/// product the code came with.
	/// </summary>
	public static IEnumerator RedeemCode(string code, Action<int> onSuccess, Action<BackendError> onError)
	{
		string deviceId = DeviceId;
		return Send(() => BackendServer.RedeemCode(deviceId, code), answer => onSuccess(answer.ProductIndex), onError);
	}

	/// <summary>
	/// Claims the reward of a redeemed code (codeReward true) or of an earned token, to be sent to
	/// the given name and email.
	/// </summary>
	public static IEnumerator Claim(bool codeReward, string codeOrToken, string userName, string email, Action onSuccess, Action<BackendError> onError)
	{
		string deviceId = DeviceId;
		return Send(() => BackendServer.ClaimReward(deviceId, codeReward, codeOrToken, userName, email), answer => onSuccess(), onError);
	}

	/// <summary>
	/// Sends one request a frame later and hands its answer to onSuccess, or the server's error
	/// (or a no-connection error) to onError.
	/// </summary>
	private static IEnumerator Send(Func<BackendServer.Answer> request, Action<BackendServer.Answer> onSuccess, Action<BackendError> onError)
	{
		yield return null;

		BackendServer.Answer answer = null;
		try
		{
			answer = request();
		}
		catch (IOException e)
		{
			Debug.LogWarningFormat("Request failed: {0}", e.Message);
		}

		if (answer == null)
		{
			onError(NoConnectionError);
		}
		else if (answer.Ok)
		{
			onSuccess(answer);
		}
		else
		{
			onError(new BackendError(answer.ErrorShortcode, answer.ErrorMessage));
		}
	}
}
