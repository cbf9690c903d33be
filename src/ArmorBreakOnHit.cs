/*
 * On each attack hit, spawns effect at the target and parents it there. It then adds an ArmorBreak
 * with this component's amount and duration and with itself as source, unless
 * ArmorBreak.GetStackCount for that target and source has already reached maxStack.
 */
using UnityEngine;

public class ArmorBreakOnHit : MonoBehaviour 
{
	public float amount;
	public float duration;
	public int maxStack;
	public GameObject effect;

	void Start()
	{
		var arr = GetComponents<ArmorBreakOnHit> ();
		if (arr.Length > 1)
		{
			for (int i = 0; i < arr.Length; i++)
			{
				var abohs = arr[i];
				// Each copy except the first removes itself, after raising every other copy's
				// amount and duration to at least its own.
				if (abohs == this && this != arr[0])
				{
					Destroy(abohs);
				}
				else
				{
					abohs.amount = Mathf.Max(amount,abohs.amount);
					abohs.duration = Mathf.Max(duration,abohs.duration);
				}
			}
		}
	}

	void OnAttack(BasicWeapon.Hit hit)
	{
        if (effect)
        {
            var pair = effect.Spawn(hit.target.behavior.GetPosition());
            pair.transform.parent = hit.target.transform;
        }

        int stack = ArmorBreak.GetStackCount(hit.target.behavior, this);
        if (stack < maxStack)
        {
    		ArmorBreak a = hit.target.gameObject.AddComponent<ArmorBreak>();
    		a.amount = amount;
    		a.duration = duration;
            a.source = this;
    	}
	}
}
