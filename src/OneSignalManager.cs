using CodeStage.AntiCheat.ObscuredTypes;
using Services;

/// <summary>
/// Wrapper over the push notification service (OneSignal). The prize-drop tag is also kept in
/// ObscuredPrefs, so HavePrizeDropTag changes as soon as the player subscribes.
/// </summary>
public static class OneSignalManager
{
	private const string PRIZE_DROP_TAG = "prize_drop";
	private const string PRIZE_DROP_TAG_PREFS_KEY = "OneSignal_PrizeDropTag";

	public static bool HavePrizeDropTag
	{
		get { return ObscuredPrefs.GetBool(PRIZE_DROP_TAG_PREFS_KEY, false); }
	}

	/// <summary>
	/// Tags this device for prize drop notifications.
	/// </summary>
	public static void SubscribeForPrizeDropNotification()
	{
		PushNotifications.SendTag(PRIZE_DROP_TAG, "1");
		ObscuredPrefs.SetBool(PRIZE_DROP_TAG_PREFS_KEY, true);
		ObscuredPrefs.Save();
	}
}
