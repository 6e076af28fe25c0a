/*
 * Turns this element into a square centred on its current anchor centre. The side is the shorter
 * or longer side of the parent rect, and the BoxCollider2D is given the same size. Update calls
 * Refresh only while in the editor, and Start does nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SquareBoxUI : MonoBehaviour
{
    private RectTransform m_RectT;
    private RectTransform m_ParentT;

    private BoxCollider2D m_Box;
    
    public bool isSquareToSmaller;

    private Vector2 m_LastSize = Vector2.zero;
    // Start is called before the first frame update
    void Start()
    {
       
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
        if (m_RectT == null)
        {
            m_RectT = gameObject.GetComponent<RectTransform>();
            m_ParentT = m_RectT.parent.GetComponent<RectTransform>();
            m_Box = gameObject.GetComponent<BoxCollider2D>();
        }

        Vector2 parentSize = m_ParentT.rect.size;

        // Skipped while the parent's rect size hasn't changed.
        if (m_LastSize == parentSize)
            return;

        m_LastSize = parentSize;

        Vector2 boxSize = parentSize;
        // For an 800×600 parent, the smaller option gives 600×600 and the larger option gives
        // 800×800.
        if (isSquareToSmaller)
        {
            float minSize = Mathf.Min(boxSize.x, boxSize.y);
            boxSize.x = minSize;
            boxSize.y = minSize;
        }
        else
        {
            float maxSize = Mathf.Max(boxSize.x, boxSize.y);
            boxSize.x = maxSize;
            boxSize.y = maxSize;
        }
        m_Box.size = boxSize;

        Vector2 anchorMin = UnNormalizeAnchor(m_RectT.anchorMin, parentSize);
        Vector2 anchorMax = UnNormalizeAnchor(m_RectT.anchorMax, parentSize);
        // The anchors are converted into parent units before re-centring. With anchors 0..1 in an
        // 800×600 parent, the centre is (400, 300), and a 600-square gives anchors (0.125, 0) and
        // (0.875, 1).
        Vector2 center = (anchorMin + anchorMax) / 2;

        Vector2 halfBoxSize = boxSize / 2;
        m_RectT.anchorMin = NormalizeAnchor(center - halfBoxSize, parentSize);
        m_RectT.anchorMax = NormalizeAnchor(center + halfBoxSize, parentSize);
    }



    Vector2 NormalizeAnchor(Vector2 anchor,Vector2 parentSize)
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
