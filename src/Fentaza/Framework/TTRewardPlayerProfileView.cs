/*
 * Unity view that hands a player profile to its content card for display.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;

namespace Fentaza.Framework
{
    public class TTRewardPlayerProfileView : View
    {
        public UIPlayerProfileContentCard content;

        public void Render(ITTPlayerProfile playerProfile)
        {
            content.Render(playerProfile);
        }
    }
}
