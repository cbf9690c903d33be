/*
 * Shows an opened chest's relic: Enter expects a RelicData and an int grade, shown as icon, name
 * and star value.
 */
using UnityEngine;

public class OpenChestOverlay : BaseMenu
{
	public UI2DSprite relicIcon;
	public DiscreteBar relicStar;
	public UILabel relicName;
	
	public override void Enter(System.Action callback = null, params object[] o) {
		RelicData rd = (RelicData)o[0];
		int grade = (int)o[1];
		
		relicIcon.sprite2D = rd.icon;
		relicIcon.MakePixelPerfect();
		
		relicStar.value = grade;
		relicName.text = rd.name;
		
		Enter(callback);		
	}
}
