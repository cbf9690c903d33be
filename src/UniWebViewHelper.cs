using UnityEngine;
 
/// <summary>
/// Exposes the current screen size as static properties.
/// </summary>
public class UniWebViewHelper {

	/// <summary>
	/// Screen height including black spaces.
	/// </summary>
	/// <value>The screen height.</value>
	public static int screenHeight {
		get {
			return Screen.height;
		}
	}

	/// <summary>
	/// Screen width including black spaces.
	/// </summary>
	/// <value>The screen width.</value>
	public static int screenWidth {
		get {
			return Screen.width;
		}
	}
}
