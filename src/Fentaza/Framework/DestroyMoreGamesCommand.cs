using strange.extensions.command.impl;

namespace Fentaza.Framework
{
	/// <summary>
	/// Tears down the more-games web view and marks the SDK view as hidden again.
	/// </summary>
	public class DestroyMoreGamesCommand : Command
	{
		[Inject]
		public MoreGamesService moreGamesService { get; set; }

		[Inject]
		public IFentazaSDKConfig fentazaSDKconfig { get; set; }

		public override void Execute()
		{
			moreGamesService.Destroy();
			fentazaSDKconfig.HideView();
		}
	}
}
