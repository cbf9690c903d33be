/*
 * Renders the injected player profile into its view on first registration and again on every later
 * enable, so the screen shows the profile's current values each time it reappears.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Fentaza.Framework
{
    public class TTRewardPlayerProfileMediator : Mediator
    {
        private bool isBindingDone = false;

        [Inject]
        public TTRewardPlayerProfileView view { get; set; }

        [Inject]
        public ITTPlayerProfile playerProfile { get; set; }

        public override void OnRegister()
        {
            if (!isBindingDone)
            {
                TTDebug.Log("register");
                RenderView();
                isBindingDone = true;
            }
        }

        void OnEnable()
        {
            if (isBindingDone)
            {
                RenderView();
            }
        }

        private void RenderView()
        {
            view.Render(playerProfile);
        }
    }
}
