/*
 * Wraps a Java plugin object built from the wallet element name.
 */
using UnityEngine;

public class Offerwall : MonoBehaviour
{
	AndroidJavaObject aObj;

	public Offerwall (string walletElementName)
	{
		aObj = new AndroidJavaObject ("com.vserv.vmax.OfferwallPlugin", walletElementName);
	}
}
