/*
 * Shows a minigame's challenges and stats on a page that transitions vertically. OnNavigatedTo
 * takes the minigame from ChooseDifficultySubPageNavigationParameters, and Start relies on it when
 * building the content. Start creates one element per challenge, then one row per recorded stat,
 * and hides the stats section when the minigame has no stats. The layout is then rebuilt
 * immediately, so the scroll content is sized at once. During transitions, the content alpha and a
 * gray background tint follow the animation progress.
 */
using UnityEngine;
using UnityEngine.UI;
using PagesSystem;
using Challenges;
using Pages.Minigames;

namespace Pages{
	public class ChallengesPage : PageContent, IPageAnimationDelegate{
		
		public GameObject ChallengesElementPrefab;
		public Transform ChallengesLayoutTransform;
		public Transform ScrollContent;

		public Image background;
		public CanvasGroup contentGroup;

		
		public Transform MinigameStatsTransform;
		public GameObject StatsParent;
		public GameObject StatRecordPrefab;
		
		private Minigame minigame;

		//PageContent
		public override bool IsWholeTitleBarVisible{ get { return false; } }
		
		private void Start(){
			PreparePage();
		}
		
		private void InstantiateChallenges(){
			int i = 0;
			foreach(Challenge challenge in minigame.ChallengeManager.Challenges){
				GameObject challengeObject = Instantiate(ChallengesElementPrefab, ChallengesLayoutTransform);
				challengeObject.GetComponent<ChallengeElement>().SetUpElement(challenge);
				
				
				
				// Each completed challenge becomes the first sibling, so completed ones collect at
				// the top in reverse of their manager order, fully opaque.
				if(ChallengeSystem.instance.CheckChallengeStatus(challenge)){
					//is challenge done?
					/* put it in top of list */
					challengeObject.transform.SetAsFirstSibling();
					ChallengeElement challengeElement = challengeObject.GetComponent<ChallengeElement>();
					challengeElement.SetUpElement(challenge);
					challengeElement.group.alpha = 1.0f;
				}
				
				i++;
			}
		}

		private void InstantiateStats(){
			// Stats are looked up by the minigame's runtime type name.
			var stat = StatGathering.StatGatherScript.GetMinigameStat(this.minigame.GetType().ToString());
			if(stat != null){
				int i = 0;
				foreach(var record in stat.StatList){
					GameObject statRecordObject = Instantiate(StatRecordPrefab, MinigameStatsTransform);
					statRecordObject.GetComponent<ChallengesPageStatRecord>().SetUpRecord(record.StatKey, record.Value);
					
					i++;
				}
			}
			else
				StatsParent.SetActive(false);
		}
		
		private void PreparePage(){
			InstantiateChallenges();
			InstantiateStats();
			LayoutRebuilder.ForceRebuildLayoutImmediate(ScrollContent as RectTransform);
		}
		
		public override void OnNavigatedTo(NavigationParameters parameters){
			// This is a direct cast, so any other parameter type throws InvalidCastException.
			var castedParameters = (ChooseDifficultySubPageNavigationParameters) parameters;
			minigame = castedParameters.minigame;
			
			BlurBackgroundCapture.Run();
		}
		
		public override void OnNavigatedFrom(){

		}
		
		public override PageTransitionType TransitionType{
			get{
				return PageTransitionType.Vertical;
			}
		}
		
		public void OnPageAnimateTransition(float animationProgress, float easedAnimationProgress, PageAnimationTransitionDirection transitionDirection){
			// Outgoing transitions run the progress backwards, so 0.25 becomes 0.75 and the page
			// fades out as the animation advances.
			float animProgress = transitionDirection == PageAnimationTransitionDirection.In ? animationProgress : (1.0f - animationProgress);
				
			contentGroup.alpha = animProgress;
			background.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 0.0f), Color.gray, animProgress);
		}

	}
}
