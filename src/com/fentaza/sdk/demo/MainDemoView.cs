using Fentaza.Framework;
using UnityEngine;

namespace com.fentaza.sdk.demo
{
    /// <summary>
    /// The demo's first screen: one button for each of the other views, which go back here with
    /// their "Goto Main" buttons.
    /// </summary>
    public class MainDemoView : BaseDemoView
    {
        static readonly string[] titles = { "Advertisement", "Local Native Notification", "Push Notification", "Server Time", "Social Feature" };
        static readonly DemoViewType[] views = { DemoViewType.Advertisement, DemoViewType.LocalNativeNotification, DemoViewType.PushNotification, DemoViewType.ServerTime, DemoViewType.SocialFeature };

        public MainDemoView() : base(DemoViewType.Main)
        {
        }

        public override void Render()
        {
            for (int i = 0; i < views.Length; i++)
            {
                if (GUILayout.Button(titles[i], TTUIUtility.buttonLayoutOption))
                {
                    DemoViewManager.Instance.ChangeView(views[i]);
                }
            }
        }
    }
}
