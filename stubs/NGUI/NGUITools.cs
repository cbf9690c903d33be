// Stands in for NGUI's NGUITools and NGUIMath helpers (activation rules, parent search, raycast depth, widget bounds).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	// An object whose children are all inactive gets them activated too, and so on down.
	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; i++) Activate(t.GetChild(i));
	}

	public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	public static int CalculateRaycastDepth(GameObject go)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null) return w.raycastDepth;
		int depth = int.MaxValue;
		foreach (UIWidget c in go.GetComponentsInChildren<UIWidget>())
			if (c.enabled) depth = Mathf.Min(depth, c.raycastDepth);
		return depth == int.MaxValue ? 0 : depth;
	}
}

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform t)
	{
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		// Disabled and inactive widgets count toward the bounds here, unlike NGUI, which skips
		// them by default.
		foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
			foreach (Vector3 c in w.worldCorners)
			{
				Vector3 p = t.InverseTransformPoint(c);
				if (any) b.Encapsulate(p); else b = new Bounds(p, Vector3.zero);
				any = true;
			}
		return b;
	}
}
