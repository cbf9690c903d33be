/*
 * Declares integer-valued enums for ad format, orientation, close-button placement, errors, ad
 * state and Top or Bottom position. Every member has an explicit value, so each number stays fixed
 * whatever the member order.
 */
using AOT;
using UnityEngine;

namespace VservAdiOS
{
    public enum VservAdUX {
        VservAdUX_Interstitial = 0, VservAdUX_Banner = 1
    }

    public enum VservAdOrientation {
        VservAdOrientation_Adaptive = 0, VservAdOrientation_Portrait = 1, VservAdOrientation_Landscape = 2
    }

    public enum VservAdCloseButtonPlacement {
        VservAdCloseButtonPlacement_None = 0, VservAdCloseButtonPlacement_TopRight = 1, VservAdCloseButtonPlacement_TopLeft = 2, VservAdCloseButtonPlacement_BottomRight = 3, VservAdCloseButtonPlacement_BottomLeft = 4
    }

    /// <summary>
    /// Error codes run from -100 to -98, and VservAdState_Error is -1, so no error value overlaps
    /// the state values 0 through 4.
    /// </summary>
    public enum VservAdError {
        VservAdError_ConnectionFailed = -100, VservAdError_NoFill = -99, VservAdError_LoadingFailed = -98
    }

    public enum VservAdState {
        VservAdState_Error = -1, VservAdState_RequestSent = 0, VservAdState_Cached = 1, VservAdState_CacheFailed = 2, VservAdState_Loaded = 3, VservAdState_Failed = 4
    }
    
    public enum VservAdPosition {
        Top = 0, Bottom = 1
    }
}
