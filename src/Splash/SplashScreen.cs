using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Splash
{
    /// <summary>
    /// Plays each splash page in order while the page list loads, then switches to the main scene
    /// once both are done.
    /// </summary>
    public class SplashScreen : MonoBehaviour
    {
        /// <summary>
        /// All pages that the splash screen have (each class can be its own group of pages, ex: on tablets we can have diferent splash pages)
        /// </summary>
        public SplashScreenPage[] m_Pages;

        /// <summary>
        /// Page list for the application
        /// </summary>
        public PagesSystem.PagesList m_PageList;

        /// <summary>
        /// Animation coroutine reference.
        /// </summary>
        private Coroutine animationRoutine;

        /// <summary>
        /// Async system to store the operator to load the main scene
        /// </summary>
        private AsyncOperation m_SceneLoadOperation;

        /// <summary>
        /// Track animation state incase the animation hasn't finished when the scene finish loading
        /// </summary>
        private bool m_IsAnimationComplete;
        
        /// <summary>
        /// Indicates if needs to load the main scene in background 
        /// </summary>
        public bool m_LoadSceneInBackground = true; 

        /// <summary>
        /// One page-list batch per splash page. LoadBatch is later called with each page's index.
        /// </summary>
        private void Awake()
        {
            // Setup all groups we have
            m_PageList.SetBatchCount(m_Pages.Length);
            for (int count = 0; count < m_Pages.Length; count++)
            {
                m_Pages[count].Setup();
            }

            // Start the animation
            animationRoutine = StartCoroutine(AnimationRoutine());
        }

        private void Start()
        {
            if(m_LoadSceneInBackground)
            {
                // Start loading the scene
                m_SceneLoadOperation = SceneManager.LoadSceneAsync("Scene");
                // Normally false here, because the animation routine first waits 0.5 s. The scene
                // loads but does not activate until the routine allows it.
                m_SceneLoadOperation.allowSceneActivation = m_IsAnimationComplete;
                m_SceneLoadOperation.priority = 999;
            }
        }

        private IEnumerator AnimationRoutine()
        {
             // This delay also guarantees that Start has run and started the scene load before any
             // page animates.
             yield return new WaitForSeconds(0.5f);

            // Start the animation of each splash group
            for (int count = 0; count < m_Pages.Length; count++)
            {
                // Run the animation
                // Run PageList load on first animation of all batches
                yield return m_Pages[count].RunAnimation(() =>
                {
                    // The page invokes this action before its routine first yields. count
                    // therefore still holds this page's index, so without batch loading the whole
                    // list loads once, on the first page.
                    if (count == 0 && !m_PageList.batchLoad)
                    {
                        // Start loading the page list
                        m_PageList.Load();
                    }
                });

                // Only run batch load when enabled
                if(m_PageList.batchLoad)
                {
                    // Load Batch
                    m_PageList.LoadBatch(count);

                    // Make sure we can continue if animation is super short
                    yield return null;
                }
            }

            // Wait until the page list is complete
            yield return m_PageList.WaitUntilComplete();

            // Activation waits on both the animations and WaitUntilComplete, so the main scene
            // never starts with a half-loaded page list.
            if (m_LoadSceneInBackground)
            {
                // Tell the scene load that it can be activated
                if (m_SceneLoadOperation != null)
                {
                    m_SceneLoadOperation.allowSceneActivation = true;
                }
            }
            else
            {
                // Without background loading, the scene load only starts here, after every
                // animation.
                SceneManager.LoadScene("Scene");
            }

            // Mark animation complete
            m_IsAnimationComplete = true;
        }
    }
}
