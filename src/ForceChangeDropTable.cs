/*
 * Waits until a DropManager exists, then merges newTable into its drop table and ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForceChangeDropTable : AbstractTutorial {

	public Dictionary<int, DropData> newTable;

	public override void OnStart(){
		controller.RegisterUpdate(this);
	}
	
	public override void OnUpdate(){
		if (DropManager.Instance != null) {
			foreach(KeyValuePair<int, DropData> entry in newTable) {
				// Matching ids are overwritten and new ones added; example: table {1:A} with
				// newTable {1:B, 2:C} becomes {1:B, 2:C}.
				if (DropManager.Instance.dropTable.ContainsKey(entry.Key)) {
					DropManager.Instance.dropTable[entry.Key] = entry.Value;
				} else {
					DropManager.Instance.dropTable.Add(entry.Key, entry.Value);
				}
			}
			OnEnd();
		}
	}
	
	public override void OnEnd(){
		controller.RemoveUpdate(this);
		base.OnEnd();
	}
}
