using System.Collections;
using UnityEngine;

/// <summary>
/// Grabs the screen as drawn at the end of the current frame into the backdrop texture of the
/// overlay pages. The texture is published as the global shader texture _BlurBackgroundTexture,
/// which the overlays' background material samples and blurs, offset by _UIPageOffset. Creates
/// its own object the first time it is run when the scene has none.
/// </summary>
[DisallowMultipleComponent]
public class BlurBackgroundCapture : Singleton<BlurBackgroundCapture>
{
    private Texture2D m_Texture;
    private int m_BackgroundTextureID;

    protected override void Awake()
    {
        base.Awake();
        m_BackgroundTextureID = Shader.PropertyToID("_BlurBackgroundTexture");
    }

    private void OnDestroy()
    {
        if (m_Texture != null)
        {
            Destroy(m_Texture);
            m_Texture = null;
        }
    }

    /// <summary>
    /// Captures the screen at the end of this frame, for the overlay page about to open.
    /// </summary>
    public static void Run()
    {
        BlurBackgroundCapture capture = Instance;
        if (capture == null)
        {
            capture = new GameObject("BlurBackgroundCapture").AddComponent<BlurBackgroundCapture>();
        }

        capture.StartCoroutine(capture.CaptureAtEndOfFrame());
    }

    private IEnumerator CaptureAtEndOfFrame()
    {
        // The screen can only be read once the frame has been drawn.
        yield return new WaitForEndOfFrame();

        int width = Mathf.Max(1, Screen.width);
        int height = Mathf.Max(1, Screen.height);

        // The texture is made again only when the screen size has changed.
        if (m_Texture == null || m_Texture.width != width || m_Texture.height != height)
        {
            if (m_Texture != null)
            {
                Destroy(m_Texture);
            }
            m_Texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        }

        m_Texture.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
        m_Texture.Apply();

        Shader.SetGlobalTexture(m_BackgroundTextureID, m_Texture);
    }
}
