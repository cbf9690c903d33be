/*
 * On death, starts a normal or boss fever on FeverManager.Instance according to feverType.
 */
using UnityEngine;

public class FeverNotifier : MonoBehaviour {
	public enum FeverType { Normal, Boss }
	public FeverType feverType;
	
	private void OnDead() {
		switch(feverType) {
		case FeverType.Normal:
			FeverManager.Instance.InitiateNormalFever();
			break;
		case FeverType.Boss:
			FeverManager.Instance.InitiateBossFever();
			break;
		}
	}
}
