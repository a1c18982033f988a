/*
 * Each frame, projects this element's position through the main camera and publishes it as the
 * global shader vector _UIPageOffset, correcting for the scale of the enclosing page.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UIPageOffset : MonoBehaviour
{
    private RectTransform m_RectTransform;

    private int m_PageOffsetID;
    private Vector3 m_WorldPoint;

    private Vector2 m_Point;
    private Camera m_MainCamera;

    private Transform m_PageTransform;

    private void Awake()
    {
        m_RectTransform = GetComponent<RectTransform>();
        m_PageOffsetID = Shader.PropertyToID("_UIPageOffset");
        m_MainCamera = Camera.main;
    }

    private void LateUpdate()
    {
        m_WorldPoint = m_RectTransform.position;

        // The page lookup repeats every frame until a page is found, and on the frame it is found
        // the position is not yet divided by the page's scale.
        if (m_PageTransform == null)
        {
            PagesSystem.Page page = GetComponentInParent<PagesSystem.Page>();

            if (page != null)
            {
                m_PageTransform = page.transform;
            }
        }
        else
        {
            // Dividing by the page's scale undoes it, e.g. a scale of 0.5 doubles the position's x
            // and y.
            m_WorldPoint.x /= m_PageTransform.localScale.x;
            m_WorldPoint.y /= m_PageTransform.localScale.y;
        }

        m_Point = m_MainCamera.WorldToViewportPoint(m_WorldPoint);

        // Viewport coordinates run from 0 to 1, so the centre (0.5, 0.5) becomes (187.5, 333.5).
        m_Point.x *= 375;
        m_Point.y *= 667;

        Shader.SetGlobalVector(m_PageOffsetID, m_Point);
    }
}
