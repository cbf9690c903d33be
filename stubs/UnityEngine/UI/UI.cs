// Stands in for uGUI (UnityEngine.UI) and its RectTransform/Canvas/CanvasGroup: the controls the SDK's views name, values plus Button/Toggle events.
using UnityEngine.Events;

namespace UnityEngine
{
	public partial class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public Vector2 anchoredPosition;
		public Vector2 anchorMin, anchorMax;
		/// <summary>
		/// These offsets are plain fields that do not follow sizeDelta or anchoredPosition, unlike
		/// Unity, which keeps them in step.
		/// </summary>
		public Vector2 offsetMin, offsetMax;
		public Vector2 sizeDelta;

		/// <summary>
		/// The rect comes only from sizeDelta, centred on the pivot, and ignores the anchors and
		/// parent size that Unity takes into account.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y); } }

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
		}

		internal void CopyRect(RectTransform r)
		{
			anchoredPosition = r.anchoredPosition; anchorMin = r.anchorMin; anchorMax = r.anchorMax;
			offsetMin = r.offsetMin; offsetMax = r.offsetMax; sizeDelta = r.sizeDelta;
		}
	}

	public partial class Transform
	{
		// This transform takes the place of old in the hierarchy, with its local values.
		internal void TakePlaceOf(Transform old)
		{
			lp = old.lp; lr = old.lr; ls = old.ls;
			m_parent = old.m_parent;
			if ((object)m_parent != null) m_parent.children[m_parent.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (Transform c in children) c.m_parent = this;
		}
	}

	// A RectTransform added to an object replaces its Transform, as in Unity.
	public partial class GameObject
	{
		void TakeTransform(Transform t)
		{
			t.TakePlaceOf(m_transform);
			components[components.IndexOf(m_transform)] = t;
			m_transform = t;
		}
	}

	public partial class Canvas : Behaviour { }

	public partial class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
	}
}

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour { }

	public class Button : Selectable
	{
		[System.Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		public bool isOn { get { return m_IsOn; } set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
	}

	public class Graphic : MonoBehaviour { }

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class HorizontalLayoutGroup : MonoBehaviour { }
}
