/*
 * Shows a labelled blocker over the fortune wheel widget, then polls the dialog each frame. On the
 * first rolling frame it stores the save key and clears blockers and the notifier; when rolling
 * stops it ends the step.
 */
using System;
using UnityEngine;




public class SpinTutorial : BlockWidget
{
	FortuneWheelDialog dlg;
	bool alreadyRolling = false;

	protected override void Block(GameObject widget)
	{
		// With localize off the label is shown as written; otherwise it is used as a Localization
		// key.
		blocker = UIController.Instance.Show(dynamicBlocker, widget, !localize ? label: Localization.Get(label));
	}

	protected override void TrackWidget (GameObject widget)
	{
		dlg = dialog as FortuneWheelDialog;
		controller.RegisterUpdate(this);
	}

	public override void OnUpdate ()
	{
		if (dlg.isRolling)
		{
			if (!alreadyRolling)
			{
				if (saveKey != null && !saveKey.Equals(string.Empty))
				{
					SecurePrefs.SetInt(saveKey, 1);
				}

				if (_auxBlocker != null)
				{
					_auxBlocker.Recycle();
					_auxBlocker = null;
				}
				if (blocker != null)
				{
					blocker.Recycle();
					blocker = null;
				}
				if (notifier != null)
				{
					Destroy(notifier);
					notifier = null;
				}
			}
			// Makes the cleanup run once per spin and marks that the next non-rolling frame means
			// the spin has finished.
			alreadyRolling = true;
		}
		else if (alreadyRolling)
		{
			controller.RemoveUpdate(this);
			OnEnd();
		}
	}
}
