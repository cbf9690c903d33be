using UnityEngine;

/// <summary>
/// Edge insets object used by UniWebView contentEdgeInsets.
/// </summary>
[System.Serializable]
public class UniWebViewEdgeInsets {

	public int top;   //The top inset, in points, for the view.
	public int left;  //The left inset, in points, for the view.
	public int bottom;//The bottom inset, in points, for the view.
	public int right; //The right inset, in points, for the view.
	
	/// <summary>
	/// Create a new instance with edge values.
	/// </summary>
	/// <param name="aTop">Inset value for top edge.</param>
	/// <param name="aLeft">Inset value for left edge.</param>
	/// <param name="aBottom">Inset value for bottom edge.</param>
	/// <param name="aRight">Inset value for right edge.</param>
	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
	
	/// <summary>
	/// Equal insets sum alike, so they hash alike; different insets with the same sum, such as
	/// (1,0,0,0) and (0,1,0,0), collide.
	/// </summary>
	public override int GetHashCode ()
	{
		return (top + left + bottom + right).GetHashCode();
	}

	public override bool Equals (object obj)
	{
		// An exact type match is required, so a subclass instance never equals a base instance.
		if (obj == null || GetType() != obj.GetType()) {
			return false;
		}
		UniWebViewEdgeInsets _other = (UniWebViewEdgeInsets) obj;
		return (top == _other.top && left == _other.left && bottom == _other.bottom && right == _other.right);
	}

	/// <summary>
	/// ReferenceEquals avoids re-entering this operator; two nulls compare equal, and null against
	/// an instance is unequal.
	/// </summary>
	public static bool operator ==(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		if (ReferenceEquals(inset1, null)) {
			return ReferenceEquals(inset2, null);
		}
		return inset1.Equals(inset2);
	}
	
	public static bool operator !=(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		if (ReferenceEquals(inset1, null)) {
			return !ReferenceEquals(inset2, null);
		}
		return !inset1.Equals(inset2);
	}
}
