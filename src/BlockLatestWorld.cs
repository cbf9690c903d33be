/*
 * Points the dynamic widget lookup at the id of the world that holds the latest stage.
 */
using UnityEngine;

public class BlockLatestWorld : BlockDynamicWidget {
    
    protected override int GetDynamicId()
    {
        return StageManager.GetWorld(StageManager.latestStage).id;
    }
    
}
