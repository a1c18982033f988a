using UnityEngine;

/// <summary>
/// Full-screen explosion look of MapDecoder: bloom, blur, desaturation, an overlay and camera
/// shake. It is off until an explosion enables it; MapExplosionEffectController then drives the
/// parameters each frame while the game plays and restores the base values otherwise.
/// </summary>
public class ImageEffect_MapExplosion : Singleton<ImageEffect_MapExplosion>
{
    public float intensity = 0.7f;
    public float threshold = 0.75f;
    public float blurWidth = 1.0f;
    [Range(0, 1)] public float saturation = 1.0f;
    [Range(0, 1)] public float overlayStrength = 0.0f;
    public float overlaySpeed = 1.0f;
    public Vector2 shake;

    float m_BaseIntensity;
    float m_BaseThreshold;
    float m_BaseBlurWidth;
    float m_BaseSaturation;
    float m_BaseOverlayStrength;
    float m_BaseOverlaySpeed;
    Vector2 m_BaseShake;

    /// <summary>
    /// The values set in the inspector are the base parameters that RestoreBaseParameters returns to.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_BaseIntensity = intensity;
        m_BaseThreshold = threshold;
        m_BaseBlurWidth = blurWidth;
        m_BaseSaturation = saturation;
        m_BaseOverlayStrength = overlayStrength;
        m_BaseOverlaySpeed = overlaySpeed;
        m_BaseShake = shake;
    }

    public void RestoreBaseParameters()
    {
        intensity = m_BaseIntensity;
        threshold = m_BaseThreshold;
        blurWidth = m_BaseBlurWidth;
        saturation = m_BaseSaturation;
        overlayStrength = m_BaseOverlayStrength;
        overlaySpeed = m_BaseOverlaySpeed;
        shake = m_BaseShake;
    }
}
