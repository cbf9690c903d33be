/*
 * Loads nextScene, first waiting on Android for the main expansion file. If an expansion path
 * exists but the main file is missing, it starts a fetch, then polls every frame until the main
 * path appears and reads it as a file URI. Off Android, or with no expansion path, it loads the
 * scene at once; after a read error it only logs and stays on this scene.
 */
using UnityEngine;
using System.Collections;

public class ObbLoader : MonoBehaviour {

	public string nextScene;
	
	private string expPath;

	void Start () {
		if(!GooglePlayDownloader.RunningOnAndroid()) {
			Finish();
			return;
		}
		
		Download();
	}
	
	void Download() {
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		if(expPath != null) {
			Debug.Log("[OBB] expPath : " + expPath);
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			if(mainPath == null) {
				Debug.Log("[OBB] Fetch OBB");
				GooglePlayDownloader.FetchOBB();
			}
			StartCoroutine(LoadOBB());
		} else {
			Finish();
		}
	}
	
	IEnumerator LoadOBB() {
		string mainPath = null;
		while(mainPath == null) {
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			yield return null;
		} 
		Debug.Log("[OBB] Loading mainPath : " + mainPath);
		
		string uri = "file://" + mainPath;
		WWW www = new WWW(uri);
		yield return www;
		if( www.error == null ) {
			Finish();
		} else {
			Debug.Log("[OBB] Error");
		}		
	}
	
	void Finish() {
		Debug.Log("[OBB] Finished - Loading " + nextScene);
		Application.LoadLevel(nextScene);
	}
	
}
