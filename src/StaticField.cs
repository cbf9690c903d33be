/*
 * Charges up after each strike and, when a hit or block message arrives, hurts the hit's target in
 * proportion to the charge. Start spawns an effect parented to the bearer. Update counts the
 * cooldown down and feeds the charge to the effect's animator, and OnDestroy recycles the effect.
 */
using UnityEngine;
using AdsIxvoNexExtensions;

public class StaticField : MonoBehaviour 
{
	public float damage;
	public float interval;
	
	public GameObject staticFieldEffect;
	public AudioClip staticFieldSound;
	
	public GameObject lightningEffect;
	public AudioClip lightningSound;
	
	/// <summary>
	/// The charge runs from 0 right after a strike to 1 when ready: with interval 2, it is 0.25
	/// half a second after a strike.
	/// </summary>
	private float ratio { get { return (interval - _interval) / interval; } }

	private float _interval;
	private GameObject _sfEffect;
	private Animator _effectAnimator;
	
	private DefaultBehavior behavior;
	
	void Start()
	{
		behavior = GetComponent<DefaultBehavior>();
		
		_sfEffect = staticFieldEffect.Spawn(transform.position);
		_sfEffect.transform.parent = transform;
		_effectAnimator = _sfEffect.GetComponent<Animator>();
		
		if(staticFieldSound){
			staticFieldSound.PlayOneShot();
		}
	}
	
	void Update()
	{
		if (_interval > 0) {
			_interval = Mathf.Max(0, _interval - Time.deltaTime);
		}
		
		if (_effectAnimator != null)
		{
			_effectAnimator.SetFloat("ratio", ratio);
		}
	}
	
	void OnDestroy()
	{
		if (_sfEffect != null){
			_sfEffect.Recycle();
			_sfEffect = null;
		}
	}
	
    private void OnHit(Targetable.Hit hit)
    {
        Strike(hit.target.target);
    }

    private void OnBlock(Targetable.Hit hit)
    {
        Strike(hit.target.target);
    }

    private void Strike(Targetable target)
    {
        // A second strike before any Update has run finds a charge of 0 and does nothing.
        if (ratio > 0)
        {
            target.Hurt(damage * ratio, target.transform.position ,behavior);
            lightningEffect.Spawn(target.transform.position);
            lightningSound.PlayOneShot();

            _interval = interval;
        }
    }
}
