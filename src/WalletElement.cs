using UnityEngine;

public class WalletElement : MonoBehaviour
{
	AndroidJavaObject aObj;
	string walletElement;

	/// <summary>
	/// Keeps the element name alongside the native object it was created with.
	/// </summary>
	public WalletElement (string walletElement)
	{
		aObj = new AndroidJavaObject ("com.vserv.vmax.WalletElementPlugin", walletElement);
		this.walletElement = walletElement;
	}

	//To set Delegate from unity to Native
	public void setWalletListener ()
	{
		aObj.Call ("setWalletListener");
	}

	// Sets Ad callback Handler
	public void setCallbackHandlerName (string callbackHandlerName)
	{
		aObj.Call ("setCallbackHandlerName", callbackHandlerName);
	}

	// To get total Virtual Currency
	public void getTotalVirtualCurrency (){
		// This is a void Call, so no total comes back through this method.
		aObj.Call ("getTotalVirtualCurrency");
	}

	// To award virtual currency.
	public void awardVirtualCurrency (string currency){
		// The amount is passed on as a string exactly as given; nothing is parsed or checked here.
		aObj.Call ("awardVirtualCurrency",currency);
	}

	// To spend virtual currency.
	public void spendVirtualCurrency (string currency){
		aObj.Call ("spendVirtualCurrency",currency);
	}
	// To set currency icon
	public void setCurrencyIcon (string drawableIconName){
		aObj.Call ("setCurrencyIcon",drawableIconName);
	}
}
