using UnityEngine;

namespace Host
{
	// The Character menu's Info button and what it shows: each hero's tutorial prefab (the character table's "tutorial" column), a picture and a close button. TryNow's BtnTry is built with the menu.
	public static partial class Boot
	{
		static void CharacterInfo(CharacterDialog dialog)
		{
			Build.Button(dialog.gameObject, "BtnInfo", dialog, "ViewInfo");
			foreach (string hero in new[] { "Hoplite", "Archer", "Oracle" })
			{
				GameObject tutorial = Build.Resource("Tutorial" + hero);
				tutorial.AddComponent<UIWidget>().depth = 10;
				BaseMenu menu = tutorial.AddComponent<BaseMenu>();
				menu.destroyOnExit = true;
				Build.Child<UI2DSprite>(tutorial, "Image").sprite2D = Build.Sprite("tutorial_" + hero.ToLowerInvariant());
				CloseButton(menu);
			}
		}
	}
}
