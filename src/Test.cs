/*
 * Debug GUI that shows plain and Secure-typed values side by side, each with a button that changes
 * it, so the two kinds can be compared while the game runs. OnGUI draws the four sections in
 * order. The prefs section reads its values from storage on each draw, while the others keep
 * theirs in fields.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	// Normal int
	private int unSecuredInteger = 500;
	// Secure int
	private SecureInt securedInteger = 600;
	// Normal float
	private float unSecuredFloat = 1.50f;
	// Secure float
	private SecureFloat securedFloat = 2.50f;
	// Normal string
	private string unSecuredString = "unsecuredString";
	// Secure string
	private SecureString securedString = "secureString";

	/// <summary>
	/// OnGUI can run several times per frame for layout and repaint, but GUILayout.Button returns
	/// true only for the event that carries the click, so each click changes a value once.
	/// </summary>
	void OnGUI()
	{
		GUILayout.Space(32);

		TestSecureInt();
		TestSecureFloat();
		TestSecureString();
		TestSecurePrefs();
	}

	void TestSecureInt()
	{
		// Normal int
		GUILayout.Label("unSecuredInteger: " + unSecuredInteger);
		if (GUILayout.Button("unSecuredInteger++"))
		{
			++unSecuredInteger;
		}

		GUILayout.Space(16);

		GUILayout.Label("securedInteger: " + securedInteger);
		// Secure types take ordinary operators here: ++ and += work on them as on int, float and
		// string.
		if (GUILayout.Button("securedInteger++"))
		{
			++securedInteger;
		}

		GUILayout.Space(32);
	}

	void TestSecureFloat()
	{
		GUILayout.Label("unSecuredFloat: " + unSecuredFloat);
		if (GUILayout.Button("unSecuredFloat++"))
		{
			unSecuredFloat += 0.1f;
		}

		GUILayout.Space(16);

		GUILayout.Label("securedFloat: " + securedFloat);
		if (GUILayout.Button("securedFloat++"))
		{
			securedFloat += 0.1f;
		}

		GUILayout.Space(32);
	}

	void TestSecureString()
	{
		GUILayout.Label("unSecuredString: " + unSecuredString);
		if (GUILayout.Button("unSecuredString++"))
		{
			unSecuredString += "1";
		}

		GUILayout.Space(16);

		GUILayout.Label("securedString: " + securedString);
		if (GUILayout.Button("securedString++"))
		{
			securedString += "1";
		}

		GUILayout.Space(32);
	}

	void TestSecurePrefs()
	{
		// Label unSecuredPrefsString
		string unSecuredPrefsString = PlayerPrefs.GetString("unSecuredPrefsString");
		GUILayout.Label("unSecuredPrefsString: " + unSecuredPrefsString);

		// unSecuredPrefsString++
		if (GUILayout.Button("unSecuredPrefsString++"))
		{
			unSecuredPrefsString = unSecuredPrefsString + "+";
			// PlayerPrefs returns an empty string for a missing key, so the first click stores "+"
			// and the next stores "++".
			PlayerPrefs.SetString("unSecuredPrefsString", unSecuredPrefsString);
		}

		GUILayout.Space(16);

		// Label securedPrefsString
		SecureString securedPrefsString = SecurePrefs.GetString("securedPrefsString");
		GUILayout.Label("securedPrefsString: " + securedPrefsString);

		// securedPrefsString++
		if (GUILayout.Button("securedPrefsString++"))
		{
			securedPrefsString = securedPrefsString + "+";
			// Written back through SecurePrefs, so the next draw reads the new value from storage.
			SecurePrefs.SetString("securedPrefsString", securedPrefsString);
		}

		GUILayout.Space(32);
	}
}
