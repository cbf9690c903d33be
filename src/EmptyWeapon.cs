/*
 * Attacks still play and start cooldowns, but confirming applies no momentum or damage.
 */
using UnityEngine;

public class EmptyWeapon : BasicWeapon
{
	protected override void ConfirmAttack()
	{	
		
	}
}
