/*
 * Passes the injected toast messages and click action straight to the navigation controller, which
 * shows them.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Fentaza.Framework
{
	public class ShowToastCommand : Command
	{
		[Inject]
		public ITTNavigationController nav { get;set; }

		[Inject]
		public List<string> messages { get; set; }

		[Inject]
		public Action OnCLick { get; set; }

		public ShowToastCommand ()
		{
		}

		public override void Execute() {
			nav.ShowToast (messages, OnCLick);
		}
	}
}
