/*
 * Shows floating text for hits, blocks, dodges and heals. Each one shows a UI copy of a template
 * at a random horizontal offset and restarts its tweens. Number templates also get the rounded
 * amount as label text and a scale that grows with the amount.
 */
using UnityEngine;

public class DamageNumber : MonoBehaviour {  
	public GameObject damageNumber;
	public GameObject critNumber;
	public GameObject healNumber;
	public GameObject dodgeIndicator;
	public GameObject blockIndicator;
	public float minX = -0.5f;
	public float maxX = 0.5f;
	public float minScale = 1.0f;
	public float maxScale = 2.0f;
	public float minValue = 20f;
	public float maxValue = 400f;

	private GameObject Show(GameObject template) {
		Vector3 pos = transform.position + new Vector3(Random.Range(minX, maxX), 0f, 0f);
		GameObject go = UIController.Instance.ShowAndNormalize(template, pos);
		UITweener[] tweeners = go.GetComponentsInChildren<UITweener>();
		for(int i = 0; i < tweeners.Length; i++) {
			tweeners[i].ResetToBeginning();
			tweeners[i].PlayForward();
		}
		return go;
	}
		
	private GameObject ShowNumber(GameObject numberTemplate, string text) {
		GameObject obj = Show(numberTemplate);
		obj.GetComponentInChildren<UILabel>().text = text;
		
		return obj;
	}

	private void OnHit(Targetable.Hit hit) {
		if(hit.damage < 1f) {
			return;
		}
		
		if(damageNumber) {
			// The value in minValue..maxValue maps linearly onto minScale..maxScale, clamped at
			// both ends: with the defaults, 210 damage gives 1 + 0.5 × 1 = 1.5, and anything at or
			// above 400 gives 2.
			float scale = minScale + Mathf.Clamp((hit.damage - minValue)/(maxValue - minValue), 0f, 1f) * (maxScale - minScale);
			
			GameObject obj = ShowNumber(damageNumber, hit.damage.ToString("0"));
			obj.transform.localScale = new Vector3(scale, scale, 1f);
		}
	}
	
	private void OnBlock(Targetable.Hit hit) {
		OnHit(hit);

		if(blockIndicator) {
			Show(blockIndicator);
		}
	}
	
	private void OnDodge() {
		if(dodgeIndicator) {
			Show(dodgeIndicator);
		}
	}
	
	private void OnHeal(float amount) {
		// A heal of -1 or less is shown as a damage number of its magnitude, and amounts strictly
		// between -1 and 1 show nothing.
		if(amount <= -1f) {
			OnHit(new Targetable.Hit() {
				damage = -1f * amount,
			});
			return;
		}
		
		if(amount < 1f) {
			return;
		}

		if(healNumber) {
			float scale = minScale + Mathf.Clamp((amount - minValue)/(maxValue - minValue), 0f, 1f) * (maxScale - minScale);
			
			GameObject obj = ShowNumber(healNumber, amount.ToString("0"));
			obj.transform.localScale = new Vector3(scale, scale, 1f);
		}
	}
}
