/*
 * Builds an NGUI icon under an anchor from a store icon. It clones the UI2DSprite template when a
 * Sprite is set, or the UISprite template when only a sprite name is set. It then scales the icon
 * so its longer side matches the template's original width, keeping the image's aspect ratio.
 */
using UnityEngine;

public static class UIUtil
{
    public static GameObject GenerateIcon(this StoreAsset.BWStoreIcon icon,Transform anchor, GameObject template, GameObject sprite2dTemplate){
        GameObject item = null;
        UIWidget widget = null;

        // A Sprite takes priority over iconString; when neither is set nothing is spawned and null
        // is returned.
        if(icon.iconSprite != null)
        {
            item = sprite2dTemplate.Spawn(anchor.position);
            item.transform.parent = anchor;
            var sprite = item.GetComponent<UI2DSprite>();
            sprite.sprite2D = icon.iconSprite;
            widget = (UIWidget)sprite;
        }
        else if(icon.iconString != null && icon.iconString != string.Empty)
        {
            item = template.Spawn(anchor.position);
            item.transform.parent = anchor;
            var sprite = item.GetComponent<UISprite>();
            sprite.spriteName = icon.iconString;
            widget = (UIWidget)sprite;
        }

        if(widget == null)
        {
            return null;
        }
        
        // Width is saved before MakePixelPerfect resets the widget to native size, then reapplied
        // to the longer side, e.g. template width 100 with a native 200x50 image gives 100x25.
        var originalSize = widget.width;
        NGUITools.SetActive(item, true);
        widget.MakePixelPerfect();
        if(widget.width >= widget.height){
            widget.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            widget.width = originalSize;
        }else{
            widget.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            widget.height = originalSize;
        }
        return item;
    }

    public static GameObject GenerateIcon(this Soomla.Store.VirtualItem item, Transform anchor, GameObject template, GameObject sprite2dTemplate)
    {
        return GenerateIcon(item.GetIcon(), anchor, template, sprite2dTemplate);
    }
}
