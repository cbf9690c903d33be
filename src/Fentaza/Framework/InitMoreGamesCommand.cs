/*
 * Passes the injected context view GameObject to MoreGamesService.Init, so a web view created
 * there can be parented under it.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace Fentaza.Framework
{
	public class InitMoreGamesCommand : Command
	{
		[Inject]
		public MoreGamesService moreGamesService { get; set; }
		
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }
		
		public override void Execute()
		{
			moreGamesService.Init(contextView);
		}
	}

}
