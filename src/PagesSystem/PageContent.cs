using UnityEngine;

namespace PagesSystem
{
	/// <summary>
	/// Base of every page. PageStack creates a new instance for each navigation, calls
	/// OnNavigatedTo before the page's Start, and reads the properties below to decide what stays
	/// on the stack, how the title bar looks and how the page animates.
	/// </summary>
	public abstract class PageContent : MonoBehaviour
	{
		/// <summary>
		/// Called when the page becomes the top page: right after it is created, and again when a
		/// page above it goes back, with the parameters that GoBack passed.
		/// </summary>
		public abstract void OnNavigatedTo(NavigationParameters parameters);

		/// <summary>
		/// Called when another page is navigated to from this one, or when this page is gone back
		/// from.
		/// </summary>
		public abstract void OnNavigatedFrom();

		/// <summary>
		/// Called once the page's transition in has finished, or on the next frame when the
		/// transition is skipped. Nothing to do by default.
		/// </summary>
		public virtual void OnNavigatedToAnimationComplete()
		{
		}

		/// <summary>
		/// Whether the page stays under the next page it navigates to. Read at the moment of that
		/// navigation; a page that cannot stay is destroyed.
		/// </summary>
		public virtual bool CanStayOnStack
		{
			get { return true; }
		}

		/// <summary>
		/// Whether the title bar's back button shows while this page is on top.
		/// </summary>
		public virtual bool IsBackButtonVisible
		{
			get { return true; }
		}

		/// <summary>
		/// Whether the title area of the title bar shows while this page is on top.
		/// </summary>
		public virtual bool IsTitleBarVisible
		{
			get { return true; }
		}

		/// <summary>
		/// Whether the title bar's profile button shows while this page is on top.
		/// </summary>
		public virtual bool IsProfileButtonVisibe
		{
			get { return true; }
		}

		/// <summary>
		/// Whether the title bar shows at all while this page is on top.
		/// </summary>
		public virtual bool IsWholeTitleBarVisible
		{
			get { return true; }
		}

		/// <summary>
		/// Text of the title bar while this page is on top.
		/// </summary>
		public virtual string Title
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// How the page moves on and off screen.
		/// </summary>
		public virtual PageTransitionType TransitionType
		{
			get { return PageTransitionType.Horizontal; }
		}
	}
}
