/*
 * Runs the fortune wheel dialog. A spin starts in ContinueRotation, which gets a result index from
 * FortuneWheelManager and calls Roll. Update then turns the wheel at constant speed for
 * rotateDuration, after which SetCorrectPosition picks a slowdown curve and moves the wheel back
 * so that SlowDown's eased rotation ends exactly on the result segment, and FinishRoll pays out
 * and refreshes the UI. Update also tracks which two separators straddle the pointer so each
 * crossing triggers the cage "flick", and it refreshes the UI when a free roll becomes available.
 */
using System;
using System.Linq;
using UnityEngine;

public class FortuneWheelDialog : MonoBehaviour, IBackButtonResponder
{
	[Serializable]
	public class Segment
	{
		public float center;
		public float up;
		public float down;
	}

	/// <summary>
	/// Indexed by the roll result; each entry holds three possible stopping angles, and
	/// SetCorrectPosition picks one to match the chosen slowdown curve.
	/// </summary>
	public Segment[] segments;
	/// <summary>
	/// Z angles compared against the wheel angle folded into (-360, 0]; the pair
	/// _lastSeparator/_nextSeparator brackets the current angle, and moving to a higher index means
	/// the angle went below the next separator.
	/// </summary>
	public float[] separators;
	public float angularSpeed;
	public float rotateDuration;
	public float slowDownDuration;
	/// <summary>
	/// Needs at least three entries, since SetCorrectPosition indexes it with 0, 1 or 2.
	/// </summary>
	public AnimationCurve[] slowDownCurves;

	public float blurMin;
	public float blurMax;
	public float slowThreshold;

	public Transform wheel;
	public Vector2 iconPos;
	public UIWidget blur;
	public GameObject glow;
	public Animator cage;
	public GameObject[] segmentGlows;

	public UILabel price;
	public GameObject paidBtn;
	public GameObject freeLabel;
	public UILabel freeTime;
	public UILabel zeusLabel;
	public UILabel hadesLabel;
	public UILabel poseidonLabel;

	public GameObject blocker;
	public AudioClip rollSound;
	public AudioClip arrowSound;
	public AudioClip resultSound;
	public AudioClip noneSound;

	/// <summary>
	/// Start out assuming the wheel sits between separators 0 and 1.
	/// </summary>
	int _lastSeparator;
	int _nextSeparator = 1;

	/// <summary>
	/// Live speed: set to angularSpeed by Roll, scaled by the curve during SlowDown, zeroed at the
	/// end; drives the blur and cage state.
	/// </summary>
	float _angularSpeed;
	float _rotateDuration;
	float _slowDownDuration;
	
	AnimationCurve usedCurve;
	float startRot;
	float endRot;

	/// <summary>
	/// Below 10 is a rewarded segment (FinishRoll), 10 or more lands on no reward; reset to 0 after
	/// each roll.
	/// </summary>
	int result;
	bool prevState;
	bool isSlowDown;
	/// <summary>
	/// Set by PaidRoll before the spin so ContinueRotation asks for a paid result and UpdateUI
	/// treats the roll as free; cleared in FinishRoll.
	/// </summary>
	bool hasPaid;

	GameObject _blocker;

	public bool isRolling { get; private set; }
	public GameObject responderObject { get { return this.gameObject; } }
	public int depth { get; set; }
	
	// Use this for initialization
	void OnEnable()
	{
		this.isRolling = false;
		this.isSlowDown = false;
		TopPanel.title = Localization.Get("general.title.Fortune");
		this.UpdateUI();

		// Seeds the edge detection in Update so enabling the dialog does not itself count as a
		// free roll becoming available.
		this.prevState = BlessingManager.Instance.isAbleToRoll;

		UIController.Instance.RegisterResponder(this);
	}

	void OnDisable()
	{
		UIController.Instance.RemoveResponder(this);
	}
    
    public void RespondToBackButton()
    {
        ApplicationController.Instance.GoToMenu("MenuHub");
    }
	
	// Update is called once per frame
	void Update()
	{
		bool curState = BlessingManager.Instance.isAbleToRoll;
		if (curState)
		{
			NGUITools.SetActive(this.freeLabel.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(this.freeLabel.gameObject, true);
			// Seconds shown as a clock, e.g. 3725.9 is truncated to 3725 and shown as 01:02:05.
			this.freeTime.text = new TimeSpan(0, 0, (int)(BlessingManager.Instance.GetDifference())).ToString();
		}

		// Refresh only on the change from unavailable to available, not every frame a free roll is
		// ready.
		if (curState && curState != this.prevState)
		{
			this.UpdateUI();
		}
		this.prevState = curState;
		
		if (isRolling)
		{
			if (this.isSlowDown)
			{
				this.SlowDown();
			}
			else
			{
				if (_rotateDuration > 0f)
				{
					_rotateDuration -= Time.deltaTime;
					wheel.Rotate(0, 0, _angularSpeed * Time.deltaTime);
				}
				else
				{
					// The constant-speed phase ends here; the wheel jumps to the computed start
					// angle before the first eased frame.
					this.isSlowDown = true;
					this.SetCorrectPosition();
					this.SlowDown();
				}
			}

			// Handles either spin direction: with a negative blurMin, speeds at or below it count
			// as fast.
			if ((this.blurMin < 0f && this._angularSpeed <= this.blurMin)
				|| (this.blurMin > 0f && this._angularSpeed >= this.blurMin))
			{
				NGUITools.SetActive(this.blur.gameObject, true);
				this.cage.SetBool("fast", true);
				this.cage.SetBool("slow", false);
			}
			else
			{
				NGUITools.SetActive(this.blur.gameObject, false);
				this.cage.SetBool("fast", false);
				this.cage.SetBool("slow", this._angularSpeed >= this.slowThreshold);
			}
			// Linear fade, e.g. blurMin 200, blurMax 400, speed 300 gives alpha 0.5.
			this.blur.alpha = (this._angularSpeed - this.blurMin) / (this.blurMax - this.blurMin);
		}
	    else
	    {
	        cage.SetBool("fast", false);
            cage.SetBool("slow", true);
	    }

	    // eulerAngles.z lies in [0, 360), so this folds it into the (-360, 0] range the separators
	    // use.
	    float curZ = wheel.localRotation.eulerAngles.z;
		if (curZ > 0f)
		{
			curZ -= 360f;
		}
		// An angle a hair above 0 rounds to -360 in that shift, which no separator pair holds.
		if (curZ <= -360f) curZ = 0f;
		// The wheel passed below the next separator, so walk forward until the angle is bracketed
		// again; a fast frame can skip several separators.
		if (separators[_nextSeparator] > curZ)
		{
			if (arrowSound != null)
			{
				if (cage.GetBool("slowdown"))
				{
					arrowSound.PlayOneShot(true);
				}
			}
			
			bool isCorrect;
			do
			{
				_lastSeparator = _nextSeparator;
				_nextSeparator = (_nextSeparator + 1) % separators.Length;
				
				// The pair wraps from the last index back to 0, so a plain comparison fails; the
				// angle counts as inside the pair unless it is above the last separator or below
				// the first.
				if (_nextSeparator < _lastSeparator)
				{
					bool isOut = (separators[_lastSeparator] > curZ && curZ > -360f)
						|| (separators[_nextSeparator] < curZ && curZ <= 0f);
					isCorrect = !isOut;
				}
				else
				{
					isCorrect = separators[_nextSeparator] > curZ;
				}
			}
			while (isCorrect);
			cage.SetTrigger("flick");
		}
		else if (separators[_lastSeparator] < curZ)
		{
			// Same walk in the opposite direction, for when the angle rose above the last
			// separator.
			bool isCorrect;
			do
			{
				_nextSeparator = _lastSeparator;
				_lastSeparator = _lastSeparator - 1;
				if (_lastSeparator < 0)
					_lastSeparator += separators.Length;

				if (_nextSeparator < _lastSeparator)
				{
					bool isOut = (separators[_lastSeparator] > curZ && curZ > -360f)
						|| (separators[_nextSeparator] < curZ && curZ <= 0f);
					isCorrect = !isOut;
				}
				else
				{
					isCorrect = separators[_lastSeparator] < curZ;
				}
			}
			while (isCorrect);
		}
	}

	void UpdateUI()
	{
		if (FortuneWheelManager.useSpecialWheel)
		{
			NGUITools.SetActive(wheel.Find("Default").gameObject, false);
			Transform specialParent = wheel.Find("Special");
			NGUITools.SetActive(specialParent.gameObject, true);

			var specialResults = FortuneWheelManager.specialResults;
			// The special wheel always has exactly ten slots named Item00 to Item09, filled from
			// specialResults in order.
			for (int i = 0; i < 10; ++i)
			{
				var sr = specialResults[i];
				var specialChild = specialParent.Find("Item" + i.ToString("00"));

				var item = Store.Get((string)sr.storeId);
				var icon = item.GetIcon();

				var iconLabel = specialChild.Find("Icon").GetComponent<UISprite>();
				var iconSprite = specialChild.Find("IconSprite").GetComponent<UI2DSprite>();
				if (icon.iconString != null)
				{
					NGUITools.SetActive(iconLabel.gameObject, true);
					NGUITools.SetActive(iconSprite.gameObject, false);
					
					iconLabel.spriteName = icon.iconString;
					iconLabel.MakePixelPerfect();
					iconLabel.cachedTransform.localScale = new Vector3(sr.iconScale, sr.iconScale, 1);
					iconLabel.cachedTransform.localPosition = iconPos + new Vector2(sr.iconOffsetX, sr.iconOffsetY);
				}
				else
				{
					NGUITools.SetActive(iconLabel.gameObject, false);
					NGUITools.SetActive(iconSprite.gameObject, true);

					iconSprite.sprite2D = icon.iconSprite;
					iconSprite.MakePixelPerfect();
					iconSprite.cachedTransform.localScale = new Vector3(sr.iconScale, sr.iconScale, 1);
					iconSprite.cachedTransform.localPosition = iconPos + new Vector2(sr.iconOffsetX, sr.iconOffsetY);
				}
				
				// Relic rewards show their count as stars; other rewards show a number only when
				// above one, e.g. 1500 as "1,500".
				if (sr.storeId.ToString().Contains("relic_"))
				{
					DiscreteBar stars = specialChild.Find("Stars").GetComponent<DiscreteBar>();
					NGUITools.SetActive(stars.gameObject, true);
					stars.value = (int)sr.count;
				}
				else if ((int)sr.count > 1)
				{
					UILabel label = specialChild.Find("Label").GetComponent<UILabel>();
					NGUITools.SetActive(label.gameObject, true);
					label.text = ((int)sr.count).ToString("#,0");
				}
				else
				{
					NGUITools.SetActive(specialChild.Find("Label").gameObject, false);
					NGUITools.SetActive(specialChild.Find("Stars").gameObject, false);
				}
			}
		}
		else
		{
			NGUITools.SetActive(wheel.Find("Default").gameObject, true);
			var specialParent = wheel.Find("Special").gameObject;
			NGUITools.SetActive(specialParent, false);
		}
		
		this.price.text = BlessingManager.Instance.rollPrice.ToString();

		this.zeusLabel.text = BlessingManager.Instance.zeusCount.ToString();
		this.hadesLabel.text = BlessingManager.Instance.hadesCount.ToString();
		this.poseidonLabel.text = BlessingManager.Instance.poseidonCount.ToString();

		// A pending paid roll also counts as free here, which hides the buy button and shows the
		// glow.
		bool isFree = BlessingManager.Instance.isAbleToRoll || this.hasPaid;

		NGUITools.SetActive(this.paidBtn, !isFree);
		NGUITools.SetActive(this.glow, isFree);
		cage.SetBool("slowdown", !isFree);

		if (isFree)
		{
			foreach (var item in this.segmentGlows)
			{
				if (item != null)
				{
					NGUITools.SetActive(item, false);
				}
			}
		}
	}

	void SetCorrectPosition()
	{
		// Each of the 30 values maps evenly onto 0, 1 or 2; until "first_roll" is set the
		// slowest-ending "down" variant is always used.
		int slowIndex = UnityEngine.Random.Range(0, 30) % 3;
        if (SecurePrefs.GetInt("first_roll", 0) == 0)
            slowIndex = 2;
			
		usedCurve = slowDownCurves[slowIndex];
		// Total rotation the eased slowdown will cover over its full length; starting this far
		// before the target makes SlowDown finish on endRot.
		float area = usedCurve.GetArea(100, 1f) * angularSpeed * slowDownDuration;

		switch (slowIndex)
		{
			case 1:
	        	endRot = segments[result].up;
	        	break;
	        case 2:
	        	endRot = segments[result].down;
	        	break;
	        case 0:
	        default:
				endRot = segments[result].center;
				break;
		}
		startRot = endRot - area;
		wheel.localRotation = Quaternion.Euler(0, 0, startRot);
		cage.SetBool("slowdown", true);
	}

	void SlowDown()
	{
		// Each frame rotates to startRot plus the area up to the elapsed fraction, so the position
		// follows the curve instead of accumulating per-frame steps.
		if (_slowDownDuration < this.slowDownDuration)
		{
			_slowDownDuration += Time.deltaTime;
			float curve = _slowDownDuration / this.slowDownDuration;
			_angularSpeed = this.angularSpeed * this.usedCurve.Evaluate(curve);

			float area = usedCurve.GetArea(100, curve) * angularSpeed * slowDownDuration;
			wheel.localRotation = Quaternion.Euler(0, 0, startRot + area);
		}
		else
		{
			this.isRolling = false;
			this._angularSpeed = 0f;
			// Snaps to the exact target, since the last eased frame may stop short of or past
			// fraction 1.
			wheel.localRotation = Quaternion.Euler(0, 0, endRot);

			this.FinishRoll();
		}
	}

	void FinishRoll()
	{
		if (result < 10)
		{
			if (resultSound)
			{
				resultSound.PlayOneShot(false);
			}
			FortuneWheelManager.ConfirmReward(result);
			if (this.segmentGlows[result] != null)
			{
				NGUITools.SetActive(this.segmentGlows[result], true);
			}
		}
		else
		{
			if (noneSound)
			{
				noneSound.PlayOneShot(false);
			}
		}

		if (this._blocker != null)
			this._blocker.Recycle();
		this._blocker = null;
		

		// Resetting hasPaid means the next UpdateUI shows the buy button again if no free roll is
		// left.
		this.result = 0;
		this.hasPaid = false;
		// If a reward message is open, the UI refresh waits until that dialog is destroyed;
		// otherwise it runs after one second.
		var messageBox = UIController.Instance.GetComponentInChildren<MessageDialog>();
		if (messageBox != null)
		{
			var callback = messageBox.gameObject.AddComponent<ObjectNotifier>();
			callback.onDestroyDelegate = this.UpdateUI;
		}
		else
		{
			CoroutineHelper.DoAfter(this, 1f, this.UpdateUI);
		}
	}

	void Roll()
	{
		this._angularSpeed = this.angularSpeed;
		this._rotateDuration = this.rotateDuration;
		this._slowDownDuration = 0f;
		this.isRolling = true;
		this.isSlowDown = false;

		// Only one input blocker is shown per roll; FinishRoll recycles it.
		if (this._blocker == null)
			this._blocker = UIController.Instance.Show(this.blocker);
	}

	void ContinueRotation()
	{
		if (!isRolling)
		{
			if (hasPaid)
			{
				result = FortuneWheelManager.PaidRoll();
			}
			else
			{
				result = FortuneWheelManager.FreeRoll();
			}
			// A negative result means the manager refused the roll, so nothing spins.
			if (result >= 0)
			{
				if (rollSound)
				{
					rollSound.PlayOneShot(false);
				}
				
				this.Roll();
			}
		}
	}

	/// <summary>
	/// Only arms a paid roll and updates the buttons; the spin itself starts in ContinueRotation.
	/// </summary>
	public void PaidRoll()
	{
		if (FortuneWheelManager.CanPaidRoll())
		{
			this.hasPaid = true;
			UpdateUI();
		}
	}
}
