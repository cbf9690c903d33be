/*
 * First calls ShowView on the SDK config, then MoreGamesService.ShowView, which re-inits, attaches
 * listeners, shows and loads the web view.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace Fentaza.Framework
{
	public class ShowMoreGamesCommand : Command
	{
		[Inject]
		public MoreGamesService moreGamesService { get; set; }
		
		[Inject]
		public IFentazaSDKConfig fentazaSDKconfig { get; set; }

		
		public override void Execute()
		{
			fentazaSDKconfig.ShowView();
			moreGamesService.ShowView();
		}
	}
}
