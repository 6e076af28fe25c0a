/*
 * Fits this rect inside its parent in a portrait 9:16 shape and keeps it centred. The parent's
 * pixel rect is found from the parent's anchors times the screen size. If that rect is wider than
 * 9:16, the width is cut down to fit. The result is then converted back into anchors relative to
 * the parent. ExecuteInEditMode together with Update keeps it refreshing while in the editor. In a
 * player, only Start or outside calls to Refresh run it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PotraitUI : MonoBehaviour
{
    private RectTransform m_RectT;
    private RectTransform m_ParentT;
    private Vector2 m_LastSize = Vector2.zero;
    // Start is called before the first frame update
    void Start()
    {
        Refresh();
    }

    // Update is called once per frame
    void Update()
    {
        if (!Application.isEditor)
            return;

        Refresh();
    }

    public void Refresh()
    {
        if(m_RectT == null)
        {
            m_RectT = gameObject.GetComponent<RectTransform>();
            m_ParentT = m_RectT.parent.gameObject.GetComponent<RectTransform>();
        }
        
        Vector2 scrSize = new Vector2(Screen.width, Screen.height);
        Vector2 anchorMin = UnNormalizeAnchor(m_ParentT.anchorMin, scrSize);
        Vector2 anchorMax = UnNormalizeAnchor(m_ParentT.anchorMax, scrSize);
        Vector2 parSize = anchorMax - anchorMin;
        Vector2 parentMin = anchorMin;

        
        // The recalculation is skipped while the parent's pixel size hasn't changed since the last
        // pass.
        if (parSize == m_LastSize)
            return;

        m_LastSize =  parSize;

        // A parent of 1080×1440 px has a ratio of 1.33, which is below 1.78. Its width becomes
        // 1440 / 16 × 9 = 810, and its left edge moves to (1080 − 810) / 2 = 135.
        if (parSize.y / parSize.x < 16/9f)
        {
            parSize.x = parSize.y / 16 * 9;
            anchorMin.x = (anchorMax.x + anchorMin.x - parSize.x) / 2;
            anchorMax = anchorMin + parSize;
        }

        // The parent's pixel origin is taken off and m_LastSize holds the unnarrowed span, so 135
        // becomes an anchor of 135 / 1080 = 0.125 of the parent.
        anchorMin = NormalizeAnchor(anchorMin - parentMin, m_LastSize);
        anchorMax = NormalizeAnchor(anchorMax - parentMin, m_LastSize);

        m_RectT.anchorMin = anchorMin;
        m_RectT.anchorMax = anchorMax;
    }

    Vector2 NormalizeAnchor(Vector2 anchor, Vector2 parentSize)
    {
        anchor.x = anchor.x / parentSize.x;
        anchor.y = anchor.y / parentSize.y;
        return anchor;
    }

    Vector2 UnNormalizeAnchor(Vector2 anchor, Vector2 parentSize)
    {
        anchor.x = anchor.x * parentSize.x;
        anchor.y = anchor.y * parentSize.y;
        return anchor;
    }
}
