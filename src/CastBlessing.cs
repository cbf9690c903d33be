/*
 * On pickup, casts the Zeus or Poseidon blessing chosen by blessingType, tagged as a dungeon
 * source; any other type does nothing.
 */
using UnityEngine;

public class CastBlessing : PickUp {
	public BlessingType blessingType;
	
	protected override void OnPickUp(GameObject o) {
		switch(blessingType) {
		case BlessingType.blessing_zeus:
			BlessingManager.Instance.CastZeus("action_source_dungeon");
			break;
		case BlessingType.blessing_poseidon:
			BlessingManager.Instance.CastPoseidon("action_source_dungeon");
			break;
		}
	}
}
