/*
 * Forwards each call by method name to a Java plugin object built from a wallet element name,
 * passing the bool or string argument unchanged.
 */
using UnityEngine;

public class RewardVideo : MonoBehaviour
{
	/// <summary>
	/// Every method below calls through this object, which only the constructor creates.
	/// </summary>
	AndroidJavaObject aObj;

	public RewardVideo (string walletElementName)
	{
		aObj = new AndroidJavaObject ("com.vserv.vmax.RewardVideoPlugin", walletElementName);
	}

	public void setDelegate ()
	{
		// The Java method receives no argument from this call.
		aObj.Call ("setDelegate");
	}

	public void setCallbackHandlerName (string callbackHandlerName)
	{
		aObj.Call ("setCallbackHandlerName", callbackHandlerName);
	}

	public void setPrePopupEnabled (bool enabled)
	{  
		aObj.Call ("setPrePopupEnabled", enabled);
	}

	public void setPostPopupEnabled (bool enabled)
	{  
		aObj.Call ("setPostPopupEnabled", enabled);

	}

	public void setNoFillPopupEnabled (bool enabled)
	{
		aObj.Call ("setNoFillPopupEnabled", enabled);

	}

	public void setImpressionCapPopupEnabled (bool enabled)
	{
		aObj.Call ("setImpressionCapPopupEnabled", enabled);

	}

	public void setAdInterruptedPopup (bool enabled)
	{
		aObj.Call ("setAdInterruptedPopup", enabled);
	}

}
