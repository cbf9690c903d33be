/*
 * Switches between demo screens drawn with immediate-mode GUI. The manager finds the BaseDemoView
 * on its own GameObject whose type matches, calls OnExit on the old view and OnEnter on the new
 * one, and renders the current view on each OnGUI. It opens on Main at Start, and a type with no
 * matching view leaves nothing shown.
 */
using System;
using UnityEngine;

namespace com.fentaza.sdk.demo
{
	public enum DemoViewType
	{
		Main,
		Advertisement,
		LocalNativeNotification,
		PushNotification,
		ServerTime,
		SocialFeature
	}

	public abstract class BaseDemoView : MonoBehaviour
	{
		public DemoViewType ViewType { get; private set; }

		protected BaseDemoView(DemoViewType viewType)
		{
			ViewType = viewType;
		}

		public abstract void Render();

		public virtual void OnEnter()
		{
		}

		public virtual void OnExit()
		{
		}
	}

	// Shows one of the demo views found on its own GameObject.
	public class DemoViewManager : MonoBehaviour
	{
		public static DemoViewManager Instance { get; private set; }

		BaseDemoView current;

		void Awake()
		{
			Instance = this;
		}

		void Start()
		{
			ChangeView(DemoViewType.Main);
		}

		public void ChangeView(DemoViewType viewType)
		{
			if (current != null)
				current.OnExit();
			current = Array.Find(GetComponents<BaseDemoView>(), v => v.ViewType == viewType);
			if (current != null)
				current.OnEnter();
		}

		void OnGUI()
		{
			if (current != null)
				current.Render();
		}
	}

	public static class DemoDateTimeExtensions
	{
		public static DateTime Next(this DateTime from, DayOfWeek dayOfWeek)
		{
			int days = ((int)dayOfWeek - (int)from.DayOfWeek + 7) % 7;
			// The same weekday moves a full week ahead: from a Monday, Next(Monday) gives the
			// following Monday, while Next(Wednesday) gives the date two days later.
			return from.AddDays(days == 0 ? 7 : days);
		}

		public static DateTime AbsoluteStart(this DateTime dateTime)
		{
			return dateTime.Date;
		}

		public static DateTime AbsoluteEnd(this DateTime dateTime)
		{
			return dateTime.Date.AddDays(1).AddTicks(-1);
		}
	}
}
