/*
 * Lets a tutorial draw this object's widgets at a chosen depth and then undo that change. Depth
 * adds a UIPanel of its own, reused on later calls, and tells every widget beneath it, including
 * inactive ones, that its parent changed. Reset destroys that panel and reassigns each widget to
 * the panel found in Awake. Depth and Reset can alternate any number of times.
 */
using UnityEngine;

using MIRORIA;
using MIRORIA.Net;

public class TutorialUIPanel : MonoBehaviour
{
    UIPanel m_workPanel = null;
    UIPanel m_basePanel = null;

    //--------------------------------------------------
    // Unity event.
    //--------------------------------------------------
    void Awake()
    {
        // Remembers the panel that drew these widgets before any change. The false argument means
        // no panel is created if none is found.
        m_basePanel = UIPanel.Find(transform, false);
    }

    //--------------------------------------------------
    // Public functions.
    //--------------------------------------------------
    public void Depth(int depth)
    {
        if (m_workPanel == null)
        {
            // A panel is added only on the first call, or again after Reset has destroyed it.
            // Later calls only change its depth.
            m_workPanel = gameObject.AddComponent<UIPanel>();
        }
        m_workPanel.depth = depth;

        UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>(true);
        foreach (UIWidget widget in widgets)
        {
            // Each widget re-resolves its panel, so it moves onto the new work panel.
            widget.ParentHasChanged();
        }
    }

    public void Reset()
    {
        if (m_workPanel != null)
        {
            Destroy(m_workPanel);
        }

        UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>(true);
        foreach (UIWidget widget in widgets)
        {
            // Each widget is pointed back at the original panel explicitly, because the work
            // panel's destruction is deferred and still exists during this loop.
            widget.panel = m_basePanel;
            widget.MarkAsChanged();
        }
    }
}
