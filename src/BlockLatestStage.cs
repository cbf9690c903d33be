/*
 * Points the dynamic widget lookup at the latest stage's id.
 */
using UnityEngine;

public class BlockLatestStage : BlockDynamicWidget {
    
    protected override int GetDynamicId()
    {
        return StageManager.latestStage.id;
    }
    
}
