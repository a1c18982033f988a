using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PagesSystem
{
	/// <summary>
	/// The stack of pages of the main scene; the top page is the one shown. Every navigation
	/// creates a new instance of the page from its prefab in PageList, under this object, and
	/// calls its OnNavigatedTo before its Start. A page left behind stays on the stack, deactivated,
	/// when its CanStayOnStack allows, and is destroyed otherwise; going back destroys the top page
	/// and shows the one below again. The title bar follows the top page.
	/// A navigation or GoBack made while a transition is still running first snaps that transition
	/// to its end.
	/// </summary>
	public class PageStack : Singleton<PageStack>
	{
		/// <summary>
		/// Where the page prefabs are found, by type or by name.
		/// </summary>
		[Header("Pages")]
		public PagesList PageList;

		/// <summary>
		/// Name of the page shown at start, at the bottom of the stack.
		/// </summary>
		public string FirstPageName = "InitialPage";

		/// <summary>
		/// The canvas the pages are shown on. When not set, the nearest canvas at or above this
		/// object.
		/// </summary>
		public Canvas RootCanvas;

		/// <summary>
		/// Sorting layer of the top page. The popups draw above it on the same layer.
		/// </summary>
		[Header("Sorting layers")]
		public string TopPageSortingLayer = "TopPage";

		/// <summary>
		/// Sorting layer of a page while a page above it animates over it.
		/// </summary>
		public string CoveredPageSortingLayer = "Default";

		/// <summary>
		/// The whole title bar, shown when the top page's IsWholeTitleBarVisible.
		/// </summary>
		[Header("Title bar")]
		public GameObject TitleBar;

		/// <summary>
		/// The title area of the bar, shown when the top page's IsTitleBarVisible.
		/// </summary>
		public GameObject TitleArea;

		/// <summary>
		/// Shows the top page's Title.
		/// </summary>
		public Text TitleText;

		/// <summary>
		/// The bar's back button, shown when the top page's IsBackButtonVisible. While shown, it also
		/// goes back on Escape.
		/// </summary>
		public GoBackButton BackButton;

		/// <summary>
		/// The bar's profile button, shown when the top page's IsProfileButtonVisibe.
		/// </summary>
		public Profile.ProfileButton ProfileButton;

		/// <summary>
		/// The pages from bottom to top.
		/// </summary>
		private readonly List<Page> m_Pages = new List<Page>();

		private Transition m_Transition;
		private Coroutine m_TransitionRoutine;

		/// <summary>
		/// What is left to do when a running transition ends.
		/// </summary>
		private class Transition
		{
			/// <summary>
			/// The page that ends on top; it gets OnNavigatedToAnimationComplete.
			/// </summary>
			public Page Arriving;

			/// <summary>
			/// True when Arriving is a page shown again by GoBack rather than a new one.
			/// </summary>
			public bool IsBack;

			/// <summary>
			/// True while Arriving is animating, so a snap ends its animation delegate too.
			/// </summary>
			public bool Animated;

			/// <summary>
			/// A page that stays on the stack under Arriving; it is deactivated.
			/// </summary>
			public Page Covered;

			/// <summary>
			/// Pages that left the stack; they are destroyed.
			/// </summary>
			public readonly List<Page> Leaving = new List<Page>();
		}

		protected override void Awake()
		{
			base.Awake();

			if (RootCanvas == null)
				RootCanvas = GetComponentInParent<Canvas>();
		}

		private void Start()
		{
			if (m_Pages.Count == 0)
			{
				Navigate(FirstPageName, NavigationParameters.None, false, false, true);
			}
		}

		/// <summary>
		/// The canvas the pages are shown on.
		/// </summary>
		public Canvas GetRootCanvas()
		{
			return RootCanvas;
		}

		/// <summary>
		/// Shows a new page of type T on top of the stack.
		/// </summary>
		/// <param name="parameters">Handed to the page's OnNavigatedTo; null means NavigationParameters.None</param>
		/// <param name="animateUnderlying">Pushes the page underneath out while the new page animates in</param>
		/// <param name="clearStack">Removes every page before the new page is shown</param>
		/// <param name="skipPageTransition">Shows the new page at once, without its transition</param>
		public void Navigate<T>(NavigationParameters parameters = null, bool animateUnderlying = true, bool clearStack = false, bool skipPageTransition = false) where T : PageContent
		{
			GameObject prefab = PageList != null ? PageList.GetPage(typeof(T)) : null;
			if (prefab == null)
			{
				Debug.LogErrorFormat("No page of type {0} in the page list.", typeof(T).Name);
				return;
			}

			NavigateTo(prefab, parameters, animateUnderlying, clearStack, skipPageTransition);
		}

		/// <summary>
		/// Shows a new page, found by its name in the page list, on top of the stack.
		/// </summary>
		/// <param name="pageName">Name of the page prefab</param>
		/// <param name="parameters">Handed to the page's OnNavigatedTo; null means NavigationParameters.None</param>
		/// <param name="animateUnderlying">Pushes the page underneath out while the new page animates in</param>
		/// <param name="clearStack">Removes every page before the new page is shown</param>
		/// <param name="skipPageTransition">Shows the new page at once, without its transition</param>
		public void Navigate(string pageName, NavigationParameters parameters = null, bool animateUnderlying = true, bool clearStack = false, bool skipPageTransition = false)
		{
			GameObject prefab = PageList != null ? PageList.GetPage(pageName) : null;
			if (prefab == null)
			{
				Debug.LogErrorFormat("No page named \"{0}\" in the page list.", pageName);
				return;
			}

			NavigateTo(prefab, parameters, animateUnderlying, clearStack, skipPageTransition);
		}

		/// <summary>
		/// Goes back with no parameters.
		/// </summary>
		/// <param name="animateUnderlying">Pulls the page underneath back in while the top page animates out</param>
		/// <param name="skipPageTransition">Removes the top page at once, without its transition</param>
		public void GoBack(bool animateUnderlying, bool skipPageTransition = false)
		{
			GoBack(NavigationParameters.None, animateUnderlying, skipPageTransition);
		}

		/// <summary>
		/// Removes the top page and shows the page below it again; that page's OnNavigatedTo gets
		/// the parameters. With one page left, nothing happens.
		/// </summary>
		/// <param name="parameters">Handed to the revealed page's OnNavigatedTo; null means NavigationParameters.None</param>
		/// <param name="animateUnderlying">Pulls the page underneath back in while the top page animates out</param>
		/// <param name="skipPageTransition">Removes the top page at once, without its transition</param>
		public void GoBack(NavigationParameters parameters, bool animateUnderlying = true, bool skipPageTransition = false)
		{
			FinishTransition();

			if (m_Pages.Count < 2)
				return;

			Page leaving = m_Pages[m_Pages.Count - 1];
			m_Pages.RemoveAt(m_Pages.Count - 1);
			Page revealed = m_Pages[m_Pages.Count - 1];

			leaving.Content.OnNavigatedFrom();

			Transition transition = new Transition();
			transition.Arriving = revealed;
			transition.IsBack = true;
			transition.Leaving.Add(leaving);
			// Registered before OnNavigatedTo, so a navigation made from inside it ends this one
			// first.
			m_Transition = transition;

			// The leaving page draws over the revealed one until it is gone.
			SetSortingLayer(leaving, TopPageSortingLayer);
			SetSortingLayer(revealed, CoveredPageSortingLayer);

			revealed.gameObject.SetActive(true);
			revealed.Content.OnNavigatedTo(parameters ?? NavigationParameters.None);
			if (m_Transition != transition)
				return;

			UpdateTitleBar(revealed.Content);

			if (skipPageTransition)
			{
				revealed.Animator.ForcePulledIn();
				EndUnderlyingPages(transition);
				m_TransitionRoutine = StartCoroutine(CompleteNextFrame(transition));
				return;
			}

			IEnumerator underlying = null;
			if (animateUnderlying)
				underlying = revealed.Animator.AnimatePulledIn();
			else
				revealed.Animator.ForcePulledIn();

			transition.Animated = true;
			m_TransitionRoutine = StartCoroutine(Animate(transition, leaving.Animator.AnimateOutState(leaving.Content.TransitionType), underlying));
		}

		private void NavigateTo(GameObject prefab, NavigationParameters parameters, bool animateUnderlying, bool clearStack, bool skipPageTransition)
		{
			FinishTransition();

			Transition transition = new Transition();
			Page previous = GetTopPage();
			if (previous != null)
			{
				// Read at the moment of navigating: pages change the answer just before.
				bool staysOnStack = !clearStack && previous.Content.CanStayOnStack;
				previous.Content.OnNavigatedFrom();

				if (staysOnStack)
				{
					transition.Covered = previous;
				}
				else
				{
					m_Pages.Remove(previous);
					transition.Leaving.Add(previous);
				}
			}

			if (clearStack)
			{
				// The pages below the previous one are already hidden, so they go at once.
				foreach (Page page in m_Pages)
				{
					Destroy(page.gameObject);
				}
				m_Pages.Clear();
			}

			Page arriving = CreatePage(prefab);
			m_Pages.Add(arriving);
			transition.Arriving = arriving;
			// Registered before OnNavigatedTo, so a navigation made from inside it ends this one
			// first.
			m_Transition = transition;

			SetSortingLayer(arriving, TopPageSortingLayer);
			if (previous != null)
				SetSortingLayer(previous, CoveredPageSortingLayer);

			// The new page has had Awake and OnEnable; its Start comes on the next frame.
			arriving.Content.OnNavigatedTo(parameters ?? NavigationParameters.None);
			if (m_Transition != transition)
				return;

			PageTransitionType transitionType = arriving.Content.TransitionType;
			arriving.Animator.SetAnimationDelegate(arriving.Content as IPageAnimationDelegate);
			UpdateTitleBar(arriving.Content);

			if (skipPageTransition)
			{
				arriving.Animator.SetInState(transitionType);
				EndUnderlyingPages(transition);
				m_TransitionRoutine = StartCoroutine(CompleteNextFrame(transition));
				return;
			}

			IEnumerator underlying = null;
			if (animateUnderlying && previous != null)
				underlying = previous.Animator.AnimatePushedOut();

			transition.Animated = true;
			m_TransitionRoutine = StartCoroutine(Animate(transition, arriving.Animator.AnimateInState(transitionType), underlying));
		}

		/// <summary>
		/// Creates a page instance under this object. A prefab kept inactive as a template gives
		/// an inactive copy, so the copy is activated; Awake and OnEnable run by the time this
		/// returns.
		/// </summary>
		private Page CreatePage(GameObject prefab)
		{
			GameObject instance = Instantiate(prefab, transform);
			instance.name = prefab.name;
			if (!instance.activeSelf)
				instance.SetActive(true);

			Page page = instance.GetComponent<Page>();
			if (page == null)
				page = instance.AddComponent<Page>();
			return page;
		}

		private Page GetTopPage()
		{
			return m_Pages.Count > 0 ? m_Pages[m_Pages.Count - 1] : null;
		}

		/// <summary>
		/// Steps the two page animations together, one step a frame, then ends the transition.
		/// </summary>
		private IEnumerator Animate(Transition transition, IEnumerator front, IEnumerator underlying)
		{
			bool frontRunning = true;
			bool underlyingRunning = underlying != null;
			while (true)
			{
				if (frontRunning)
					frontRunning = front.MoveNext();
				if (underlyingRunning)
					underlyingRunning = underlying.MoveNext();

				if (!frontRunning && !underlyingRunning)
					break;
				yield return null;
			}

			m_TransitionRoutine = null;
			CompleteTransition(transition);
		}

		/// <summary>
		/// Ends a skipped transition on the next frame, so OnNavigatedToAnimationComplete still
		/// comes after the page's Start.
		/// </summary>
		private IEnumerator CompleteNextFrame(Transition transition)
		{
			yield return null;

			m_TransitionRoutine = null;
			CompleteTransition(transition);
		}

		/// <summary>
		/// Snaps a running transition to its end.
		/// </summary>
		private void FinishTransition()
		{
			Transition transition = m_Transition;
			if (transition == null)
				return;

			if (m_TransitionRoutine != null)
			{
				StopCoroutine(m_TransitionRoutine);
				m_TransitionRoutine = null;
			}

			Page arriving = transition.Arriving;
			if (transition.IsBack)
			{
				arriving.Animator.ForcePulledIn();
			}
			else
			{
				arriving.Animator.SetInState(arriving.Content.TransitionType);
				// The page's own animation gets its last step too.
				IPageAnimationDelegate animationDelegate = arriving.Content as IPageAnimationDelegate;
				if (transition.Animated && animationDelegate != null)
					animationDelegate.OnPageAnimateTransition(1.0f, 1.0f, PageAnimationTransitionDirection.TransitionIn);
			}

			CompleteTransition(transition);
		}

		private void CompleteTransition(Transition transition)
		{
			if (m_Transition != transition)
				return;
			m_Transition = null;

			EndUnderlyingPages(transition);
			SetSortingLayer(transition.Arriving, TopPageSortingLayer);

			// Last, as the page may navigate from here.
			transition.Arriving.Content.OnNavigatedToAnimationComplete();
		}

		/// <summary>
		/// Destroys the pages that left the stack and hides the page that stays under the new one.
		/// </summary>
		private void EndUnderlyingPages(Transition transition)
		{
			foreach (Page page in transition.Leaving)
			{
				if (page != null)
					Destroy(page.gameObject);
			}
			transition.Leaving.Clear();

			if (transition.Covered != null)
			{
				transition.Covered.gameObject.SetActive(false);
				transition.Covered = null;
			}
		}

		private void SetSortingLayer(Page page, string sortingLayerName)
		{
			page.SortingLayerController.SetSortingLayer(SortingLayer.NameToID(sortingLayerName));
		}

		/// <summary>
		/// Shows the title bar the way the top page asks.
		/// </summary>
		private void UpdateTitleBar(PageContent content)
		{
			if (TitleBar != null)
				TitleBar.SetActive(content.IsWholeTitleBarVisible);
			if (TitleArea != null)
				TitleArea.SetActive(content.IsTitleBarVisible);
			if (TitleText != null)
				TitleText.text = content.Title;
			if (BackButton != null)
				BackButton.gameObject.SetActive(content.IsBackButtonVisible);
			if (ProfileButton != null)
				ProfileButton.gameObject.SetActive(content.IsProfileButtonVisibe);
		}
	}
}
