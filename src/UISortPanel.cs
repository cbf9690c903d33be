/*
 * Each frame, makes a UIPanel start its render queue just above a UISort's material, e.g. material
 * 3001 plus offset 1 gives 3002.
 */
using UnityEngine;

public class UISortPanel : MonoBehaviour {

    public UISort uiSortRef;
    public UIPanel panel;
    public int offset = 1;

    void Awake()
    {
        if (panel == null)
            panel = GetComponent<UIPanel>();
    }
	
	void LateUpdate () {
	    if(uiSortRef != null && panel != null)
        {
            panel.renderQueue = UIPanel.RenderQueue.StartAt;
            panel.startingRenderQueue = uiSortRef.mat.renderQueue + offset;
        }
	}
}
