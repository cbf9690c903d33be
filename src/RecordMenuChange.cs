/*
 * Reports menuName to WelleFen.RecordSceneChange whenever the object is enabled.
 */
using UnityEngine;

public class RecordMenuChange : MonoBehaviour {

	public string menuName;

	void OnEnable ()
	{
		WelleFen.RecordSceneChange( menuName );
	}
}
