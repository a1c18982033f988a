/*
 * A page that starts a blurred background capture when it is navigated to and, during page
 * transitions, fades its content and tints its background from transparent white toward gray.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
    public class BlurTestPage : PagesSystem.PageContent, PagesSystem.IPageAnimationDelegate
    {
        public Image background;
        public CanvasGroup contentGroup;

        public override bool CanStayOnStack { get { return false; } }
        public override bool IsTitleBarVisible { get { return false; } }
        public override bool IsProfileButtonVisibe { get { return false; } }

        public override void OnNavigatedFrom() { }

        public override void OnNavigatedTo(PagesSystem.NavigationParameters parameters)
        {
            BlurBackgroundCapture.Run();
        }

        public void OnPageAnimateTransition(float animationProgress, float easedAnimationProgress, PagesSystem.PageAnimationTransitionDirection transitionDirection)
        {
            // Progress runs 0 to 1 on the way in and 1 to 0 on the way out, so animationProgress
            // 0.25 gives 0.25 when entering and 0.75 when leaving.
            float progress = transitionDirection == PagesSystem.PageAnimationTransitionDirection.In ? animationProgress : (1.0f - animationProgress);
            contentGroup.alpha = progress;
            background.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 0.0f), Color.gray, progress);
        }
    }
}
