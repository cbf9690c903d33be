/*
 * Targets a child widget whose name is built from a number each subclass supplies, then hands that
 * widget to the base blocking and click tracking.
 */
using UnityEngine;

public class BlockDynamicWidget : BlockWidget {

    public string dynamicName;
    public string dynamicFormat;
    public string[] dynamicChildren;
    protected GameObject _dynamicWidget;

    protected virtual int GetDynamicId()
    {
        return 0;
    }

    protected GameObject GetDynamicWidget(GameObject widget)
    {
        // Cached after the first lookup, so Block and TrackWidget reach the same object, and later
        // calls ignore their argument.
        if(_dynamicWidget == null)
        {
            // The name is dynamicName plus the id formatted with dynamicFormat, e.g. "Stage" with
            // "00" and id 7 gives "Stage07". dynamicChildren then descend from it one name at a
            // time.
            Transform widgetTrans = widget.transform.Find(dynamicName + GetDynamicId().ToString(dynamicFormat));
            foreach(string dynamicChild in dynamicChildren)
            {
                widgetTrans = widgetTrans.Find(dynamicChild);
            }
            _dynamicWidget = widgetTrans.gameObject;
        }
        return _dynamicWidget;
    }

    protected override void Block(GameObject widget)
    {
        base.Block(GetDynamicWidget(widget));
    }

    protected override void TrackWidget(GameObject widget)
    {
        base.TrackWidget(GetDynamicWidget(widget));
    }

}
