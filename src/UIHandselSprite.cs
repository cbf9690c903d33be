/*
 * Draws a UI2DSprite around the sprite asset's own pivot instead of the widget pivot, and keeps
 * the transform's scale when made pixel-perfect.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/NGUI Handsel Sprite")]
public class UIHandselSprite : UI2DSprite
{
	public override Vector4 drawingDimensions
	{
		get
		{
            // Negated bounds minimum over bounds size gives the pivot as a fraction: min
            // (-0.5,-0.25), size (1,1) gives (0.5,0.25), so a 100 by 40 widget yields
            // (-50,-10,50,30).
            Vector2 center = sprite2D.bounds.min * -1;

            Vector2 size = sprite2D.bounds.size;
			
			Vector2 pivotOffset = new Vector2(center.x / size.x, center.y / size.y);
			
			if (mFlip == Flip.Horizontally || mFlip == Flip.Both)
				pivotOffset.x = 1f - pivotOffset.x;
			
			if (mFlip == Flip.Vertically || mFlip == Flip.Both)
				pivotOffset.y = 1f - pivotOffset.y;
			
			float offsetX = -pivotOffset.x * mWidth;
			float offsetY = -pivotOffset.y * mHeight;
			
			float x0 = offsetX;
			float y0 = offsetY;
			float x1 = offsetX + mWidth;
			float y1 = offsetY + mHeight;
			
			return new Vector4(x0, y0, x1, y1);
		}
	}

	public override void MakePixelPerfect()
	{
		// The scale is saved and put back because the base call may change it.
		Vector3 v = transform.localScale;
		base.MakePixelPerfect();
		transform.localScale = v;
	}
}
