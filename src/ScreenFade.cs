/*
 * Draws a full-screen overlay from OnGUI with a material whose _Alpha property carries the current
 * fade level. FadeIn raises that level from 0 to 1 and FadeOut lowers it from 1 to 0 over a
 * duration, each through one tracked coroutine; SetFade sets it at once. Drawing continues while
 * m_IsFading is true, and only the end of a fade-out clears it.
 */
using System.Collections;
using UnityEngine;


[RequireComponent(typeof(Camera))]
[DisallowMultipleComponent]
public class ScreenFade : Singleton<ScreenFade>
{
    public Shader shader;

    /// <summary>
    /// Starts true with alpha 0, so the overlay is drawn invisible until a fade runs.
    /// </summary>
    bool m_IsFading = true;

    Material m_FadeMaterial;
    Texture m_Texture;
    Rect m_ScreenRect;

    float m_FadeAlpha;
    int m_FadeAlphaID;
    Coroutine m_FadeRoutine;

    /// <summary>
    /// Does not call base.Awake, so Instance is found by Singleton's scene search. The screen rect
    /// is taken once here and keeps the startup screen size.
    /// </summary>
    protected override void Awake()
    {
        m_FadeAlphaID = Shader.PropertyToID("_Alpha");
        m_ScreenRect = new Rect(0f, 0f, Screen.width, Screen.height);
        m_FadeMaterial = new Material(shader);
        // A 1x1 texture is enough because Graphics.DrawTexture stretches it over the rect and the
        // shader sets the look.
        m_Texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
    }

    void OnDestroy()
    {
        Destroy(m_Texture);
        m_Texture = null;
        Destroy(m_FadeMaterial);
    }

    void OnGUI()
    {
        if (!m_IsFading) { return; }
        // Drawing only on Repaint skips the layout and input events that OnGUI also receives.
        if (Event.current.type.Equals(EventType.Repaint))
        {
            // Draw texture with shader
            m_FadeMaterial.SetFloat(m_FadeAlphaID, m_FadeAlpha);
            Graphics.DrawTexture(m_ScreenRect, m_Texture, m_FadeMaterial);
        }
    }

    public void SetFade(float alpha)
    {
        m_IsFading = true;
        // A fade coroutine that is still running overwrites this value on its next frame.
        m_FadeAlpha = alpha;

    }
    public void FadeIn(float duration)
    {
        // A new fade replaces the one running, so only one writes the alpha.
        if (m_FadeRoutine != null) { StopCoroutine(m_FadeRoutine); }
        m_FadeRoutine = StartCoroutine(FadeInRoutine(duration));
    }
    /// <summary>
    /// Leaves m_IsFading true so the opaque overlay stays drawn. If started directly, this routine
    /// is not tracked, and FadeIn or FadeOut cannot stop it.
    /// </summary>
    public IEnumerator FadeInRoutine(float duration)
    {
        m_IsFading = true;

        float t = 0f;
        while (t < 1f)
        {
            // Unscaled time keeps fades running while Time.timeScale is 0. Lerp clamps, so
            // overshoot on the last frame still gives exactly 1.
            t += Time.unscaledDeltaTime / duration;
            m_FadeAlpha = Mathf.Lerp(0f, 1f, t);
            yield return null;
        }
    }

    public void FadeOut(float duration)
    {
        if (m_FadeRoutine != null) { StopCoroutine(m_FadeRoutine); }
        m_FadeRoutine = StartCoroutine(FadeOutRoutine(duration));
    }

    public IEnumerator FadeOutRoutine(float duration)
    {
        m_IsFading = true;

        float t = 0f;
        while (t < 1f)
        {
            t += Time.unscaledDeltaTime / duration;
            m_FadeAlpha = Mathf.Lerp(1f, 0f, t);
            yield return null;
        }

        // Drawing stops only here, once the overlay is fully transparent.
        m_IsFading = false;
    }
}
