/*
 * Shows an alert with the injected message and keeps the command alive until the user confirms.
 */
using System;
using strange.extensions.command.impl;

namespace Fentaza.Framework
{
	public class ShowAlertCommand : Command
	{
		[Inject]
		public ITTNavigationController nav { get; set; }

		[Inject]
		public string message { get; set; }

		[Inject]
		public Action OnOKCallback { get; set; }

		public ShowAlertCommand ()
		{
		}

		public override void Execute() {
			// Retain holds the command past Execute; only Callback releases it, once the alert
			// reports confirmation.
			Retain ();
			nav.ShowAlert (message, Callback);
		}

		public void Callback() {
			// The confirm action is optional: null is skipped, but Release still runs.
			if (OnOKCallback != null) {
				OnOKCallback ();
			}
			Release ();
		}
	}
}
