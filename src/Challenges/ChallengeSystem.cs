/*
 * Records which challenges the player has finished in obscured player prefs, each stored under its
 * challenge name through ChallengePrefsFormat. It also keeps a running completion total, which is
 * reported to analytics. A single instance is created lazily from the Challenges/ChallengeSystem
 * resource prefab the first time instance is read.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Challenges{
	public class ChallengeSystem : MonoBehaviour {
		public static string ChallengePrefsFormat = "Challenges/{0}";

		private static ChallengeSystem _instance;
		public static ChallengeSystem instance{
			get{
				if(_instance == null){
					CreateChallengeSystem();
				}
				
				return _instance;
			}
		}
		
		public bool CheckChallengeStatus(Challenge challenge){
			return ObscuredPrefs.GetBool(string.Format(ChallengePrefsFormat, challenge.name), false);
		}
		
		public void ChallengeCompleted(Challenge challenge){
			ObscuredPrefs.SetBool(string.Format(ChallengePrefsFormat, challenge.name), true);
			
			
			// The total rises on every call, whether or not this challenge was already recorded as
			// completed.
			int challengesCompleted = ObscuredPrefs.GetInt("ChallengesCompleted", 0);
			challengesCompleted++;
			ObscuredPrefs.SetInt("ChallengesCompleted", challengesCompleted);
			
			AnalyticsCommunication.SendChallangeRecord("Challenge completed", challenge.CoolTitle, challengesCompleted);
			
			ObscuredPrefs.Save();
		}
		
		/// <summary>
		/// Returns the first challenge whose CoolTitle contains tag as a substring, so array order
		/// decides between several matches. When nothing matches, it logs an error and returns
		/// null.
		/// </summary>
		public Challenge FindSpecificChallenge(Challenge[] challenges, string tag){
			foreach(Challenge challenge in challenges)
				if(challenge.CoolTitle.Contains(tag))
					return challenge;

			Debug.LogError(string.Format("Couldn't find challenge with given tag: {0}", tag));
			return null;
		}

		private static void CreateChallengeSystem(){
			var challengeSystemObject = Instantiate(Resources.Load<GameObject>("Challenges/ChallengeSystem"));
			_instance = challengeSystemObject.GetComponent<ChallengeSystem>();
			challengeSystemObject.name = "ChallengeSystem";
		}
	}
}
