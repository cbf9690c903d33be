/*
 * Starts a normal fever after the configured delay on equip. A delay of zero or less starts
 * nothing.
 */
using UnityEngine;

public class GiveFever : IItemFunctionEquip
{
    public float delay;
    private void ForceFever()
    {
        FeverManager.Instance.InitiateNormalFever();
    }
    public void OnEquip(DefaultBehavior user)
    {
        if (delay > 0)
        {
            Coroutiner.WaitAndDo(delay, ForceFever);
        }
    }
}
