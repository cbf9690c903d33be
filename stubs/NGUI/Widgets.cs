// Stands in for NGUI's widgets and panels (UIRect, UIWidget, UILabel, UISprite, UI2DSprite, UITexture, UIPanel, UIRoot): values, sizes, anchors and corners; no drawing.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public enum AnchorUpdate { OnEnable, OnUpdate }

	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);
	public AnchorUpdate updateAnchors = AnchorUpdate.OnEnable;

	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }
	public abstract float alpha { get; set; }
}

public class UIDrawCall
{
	public int renderQueue;
}

public class UIWidget : UIRect
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;
	[SerializeField] protected AspectRatioSource mKeep;
	[SerializeField] protected float aspectRatio = 1f;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; if (mKeep == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; if (mKeep == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio); }
	}

	public AspectRatioSource keepAspectRatio
	{
		get { return mKeep; }
		set { mKeep = value; if (value != AspectRatioSource.Free && mHeight != 0) aspectRatio = (float)mWidth / mHeight; }
	}

	public int raycastDepth
	{
		get { UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject); return (p != null ? p.depth * 1000 : 0) + mDepth; }
	}

	public UIDrawCall drawCall
	{
		get { UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject); return p == null ? null : new UIDrawCall { renderQueue = p.startingRenderQueue + raycastDepth }; }
	}

	public virtual Vector4 drawingDimensions { get { return new Vector4(-mWidth * 0.5f, -mHeight * 0.5f, mWidth * 0.5f, mHeight * 0.5f); } }

	// Bottom-left, top-left, top-right, bottom-right, in world space.
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 d = drawingDimensions;
			Transform t = transform;
			return new Vector3[] { t.TransformPoint(new Vector3(d.x, d.y, 0f)), t.TransformPoint(new Vector3(d.x, d.w, 0f)), t.TransformPoint(new Vector3(d.z, d.w, 0f)), t.TransformPoint(new Vector3(d.z, d.y, 0f)) };
		}
	}

	// Left, top, right, bottom edge midpoints.
	public Vector3[] GetSides(Transform relativeTo)
	{
		Vector3[] c = worldCorners;
		Vector3[] s = { Vector3.Lerp(c[0], c[1], 0.5f), Vector3.Lerp(c[1], c[2], 0.5f), Vector3.Lerp(c[2], c[3], 0.5f), Vector3.Lerp(c[3], c[0], 0.5f) };
		if (relativeTo != null)
			for (int i = 0; i < 4; i++) s[i] = relativeTo.InverseTransformPoint(s[i]);
		return s;
	}

	public virtual void MakePixelPerfect()
	{
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// This stub keeps the body empty. In NGUI, MarkAsChanged flags the widget so that its geometry
	/// is rebuilt on the panel's next update. Calling it here changes nothing.
	/// </summary>
	public void MarkAsChanged() { }

	public void ResetAndUpdateAnchors() { UpdateAnchors(); }

	void Update()
	{
		if (updateAnchors == AnchorUpdate.OnUpdate) UpdateAnchors();
	}

	// Each side follows its target's edges (relative 0..1 between them) plus an absolute offset, in the parent's space.
	void UpdateAnchors()
	{
		Transform parent = transform.parent;
		Vector3 pos = transform.localPosition;
		float l = Side(leftAnchor, parent, true, pos.x - mWidth * 0.5f);
		float r = Side(rightAnchor, parent, true, pos.x + mWidth * 0.5f);
		float b = Side(bottomAnchor, parent, false, pos.y - mHeight * 0.5f);
		float t = Side(topAnchor, parent, false, pos.y + mHeight * 0.5f);
		transform.localPosition = new Vector3((l + r) * 0.5f, (b + t) * 0.5f, pos.z);
		mWidth = Mathf.RoundToInt(r - l);
		mHeight = Mathf.RoundToInt(t - b);
	}

	static float Side(AnchorPoint a, Transform parent, bool horizontal, float current)
	{
		if (a.target == null) return current;
		UIWidget w = a.target.GetComponent<UIWidget>();
		Vector3 p = a.target.position;
		if (w != null)
		{
			Vector3[] c = w.worldCorners;
			p = Vector3.Lerp(c[0], c[2], a.relative);
		}
		if (parent != null) p = parent.InverseTransformPoint(p);
		return (horizontal ? p.x : p.y) + a.absolute;
	}
}

public class UILabel : UIWidget
{
	[SerializeField] protected string mText = "";
	public bool applyGradient;
	public string text { get { return mText; } set { mText = value; } }
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }
	[SerializeField] protected Flip mFlip = Flip.Nothing;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (sprite2D == null) return;
		mWidth = Mathf.RoundToInt(sprite2D.rect.width);
		mHeight = Mathf.RoundToInt(sprite2D.rect.height);
		keepAspectRatio = mKeep;
	}
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mainTexture == null) return;
		mWidth = mainTexture.width;
		mHeight = mainTexture.height;
		keepAspectRatio = mKeep;
	}
}

public class UIPanel : UIRect
{
	public enum RenderQueue { Automatic, StartAt }

	[SerializeField] protected float mAlpha = 1f;
	public int depth;
	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();
	public int manualHeight = 720;

	// UI units per screen pixel.
	public float pixelSizeAdjustment { get { return (float)manualHeight / Mathf.Max(1, Screen.height); } }

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}
