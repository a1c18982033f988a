using System;
using System.Linq;
using System.Reflection;
using Challenges;
using Pages;
using Pages.Minigames;
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Leaderboards, challenges and statistics: the minigame leaderboard page and the result page's
	/// rows, the leaderboards menu (opened from the profile page), the challenges page, the challenge
	/// system and popup prefabs, and every minigame's challenges from Resources/Data/Challenges.
	/// </summary>
	public static class LeaderboardsArea
	{
		/// <summary>The height of the challenge popup, the distance its card slides down.</summary>
		private const float PopupHeight = 200f;

		public static void Register()
		{
			Resources.Register("Challenges/ChallengeSystem", Prefabs.Create<ChallengeSystem>("ChallengeSystem").gameObject);
			Resources.Register("Challenges/ChallengePopup", Popup());
			MissionsPage missions = Scenes.Page<MissionsPage>();
			foreach (Minigame minigame in new[] { missions.IntelSortMinigame, missions.CodebreakerMinigame, missions.SaperMinigame, missions.RadioMinigame })
			{
				minigame.ChallengeManager.Challenges = Challenges(minigame.GetType().FullName);
			}
			LeaderboardPage();
			Row(Field<GameObject>(Scenes.Page<MinigameResultPage>(), "LeaderboardRecordPrefab"));
			LeaderboardsMenu(missions);
			ChallengesPage();
		}

		/// <summary>
		/// The challenges of one set of Resources/Data/Challenges (a minigame's full type name, or
		/// "Pages.RewardPage"), each an asset named as its completion is kept; none for a set not there.
		/// </summary>
		public static Challenge[] Challenges(string set)
		{
			var data = JsonUtility.FromJson<ChallengeData>(Resources.Load<TextAsset>("Data/Challenges").text);
			ChallengeData.ChallengeSet found = data.ChallengeSets.FirstOrDefault(s => s.Minigame == set);
			if (found == null)
			{
				return new Challenge[0];
			}
			return found.Challenges.Select(entry =>
			{
				var challenge = ScriptableObject.CreateInstance<Challenge>();
				challenge.name = entry.name;
				challenge.Title = entry.Title;
				challenge.CoolTitle = entry.CoolTitle;
				challenge.Description = entry.Description;
				challenge.ChallengeLockedIcon = Prefabs.Sprite(entry.name + "Locked");
				challenge.ChallengeUnlockedIcon = Prefabs.Sprite(entry.name + "Unlocked");
				return challenge;
			}).ToArray();
		}

		/// <summary>
		/// The popup on its own top canvas, its container resting above the screen's top edge; the
		/// card's container slides inside it.
		/// </summary>
		private static GameObject Popup()
		{
			var popup = Prefabs.Create<ChallengePopup>("ChallengePopup");
			var canvas = popup.gameObject.AddComponent<Canvas>();
			canvas.sortingLayerName = "TopPage";
			canvas.sortingOrder = 998;
			popup.popupContainerTransform.sizeDelta = new Vector2(Screen.width, PopupHeight);
			popup.challengeContainerTransform.SetParent(popup.popupContainerTransform, false);
			popup.audioSource.clip = AudioClip.Create("ChallengeCompleted", 1f);
			popup.gameObject.AddComponent<ScreenEdge>().Container = popup.popupContainerTransform;
			return popup.gameObject;
		}

		/// <summary>The tabs' rows in their contents, the contents fading with the page, the error panel holding its message.</summary>
		private static void LeaderboardPage()
		{
			var page = Scenes.Page<LeaderboardForMinigamePage>();
			Row(Field<GameObject>(page, "RecordPrefab"));
			GameObject global = Field<GameObject>(page, "ContentGlobal");
			GameObject friends = Field<GameObject>(page, "ContentFriends");
			Field<Transform>(page, "ParentGlobal").SetParent(global.transform, false);
			Field<Transform>(page, "ParentFriend").SetParent(friends.transform, false);
			Transform content = page.contentGroup.transform;
			global.transform.SetParent(content, false);
			friends.transform.SetParent(content, false);
			Field<Text>(page, "Label").transform.SetParent(content, false);
			Field<Text>(page, "Error").transform.SetParent(content, false);
			Field<Button>(page, "GoToFriends").transform.SetParent(content, false);
			Field<Button>(page, "GoToGlobal").transform.SetParent(content, false);
			Field<Text>(page, "ErrorMessageText").transform.SetParent(Field<GameObject>(page, "ErrorMessageParent").transform, false);
			Close(page);
		}

		/// <summary>A leaderboard row: rank, name and score texts, the own-row marker and the challenge button.</summary>
		private static void Row(GameObject prefab)
		{
			prefab.name = "LeaderboardRecord";
			Prefabs.Add(prefab, typeof(LeaderboardRecord), 0);
		}

		/// <summary>Each menu button opens its minigame's leaderboard page; the profile page opens the menu.</summary>
		private static void LeaderboardsMenu(MissionsPage missions)
		{
			var page = Scenes.Page<LeaderboardsPage>();
			Open(page.IntelSortLeaderboard, missions.IntelSortMinigame);
			Open(page.CodebreakerLeaderboard, missions.CodebreakerMinigame);
			Open(page.MapDecoderLeaderboard, missions.SaperMinigame);
			Open(page.TransmissionLeaderboard, missions.RadioMinigame);
			GameObject menu = Prefabs.Object("Leaderboards", Scenes.Page<ProfilePage>().transform);
			menu.AddComponent<Button>();
			menu.AddComponent<GoToPageButton>().PageName = "LeaderboardsPage";
		}

		private static void Open(Button button, Minigame minigame)
		{
			button.gameObject.AddComponent<LeaderboardButton>().Minigame = minigame;
		}

		/// <summary>The cards and the stats scroll in the fading content; the stats rows sit in their hideable part.</summary>
		private static void ChallengesPage()
		{
			var page = Scenes.Page<ChallengesPage>();
			page.ChallengesElementPrefab.name = "Challenge";
			Prefabs.Add(page.ChallengesElementPrefab, typeof(ChallengeElement), 0);
			page.StatRecordPrefab.name = "Stat";
			Prefabs.Add(page.StatRecordPrefab, typeof(ChallengesPageStatRecord), 0);
			page.ScrollContent.SetParent(page.contentGroup.transform, false);
			page.ChallengesLayoutTransform.SetParent(page.ScrollContent, false);
			page.StatsParent.transform.SetParent(page.ScrollContent, false);
			page.MinigameStatsTransform.SetParent(page.StatsParent.transform, false);
			Close(page);
		}

		/// <summary>A close button, for pages that hide the title bar's back button.</summary>
		private static void Close(Component page)
		{
			GameObject close = Prefabs.Object("Close", page.transform);
			close.AddComponent<Button>();
			close.AddComponent<GoBackButton>();
		}

		/// <summary>A serialized field that the game keeps private, as the inspector shows it.</summary>
		private static T Field<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		/// <summary>
		/// Stands for the screen's top edge: the popup's container, resting above it, shows only while
		/// it is slid down into view.
		/// </summary>
		public class ScreenEdge : MonoBehaviour
		{
			public RectTransform Container;

			private void LateUpdate()
			{
				Container.gameObject.SetActive(Container.anchoredPosition.y < 0f);
			}
		}

		/// <summary>The shape of Resources/Data/Challenges: one set of challenges per minigame.</summary>
		[Serializable]
		private class ChallengeData
		{
			public ChallengeSet[] ChallengeSets;

			[Serializable]
			public class ChallengeSet
			{
				public string Minigame;
				public Entry[] Challenges;
			}

			[Serializable]
			public class Entry
			{
				public string name;
				public string Title;
				public string CoolTitle;
				public string Description;
			}
		}
	}
}
