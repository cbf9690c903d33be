/*
 * Brings a dead player back by clearing the dead flag, re-including the behavior and refilling
 * health.
 */
using UnityEngine;

public class PlayerTarget : Targetable, Revivable {

    public void Revive() {
        isDead = false;
        behavior.Include();
        health = behavior.target.MaxHealth;
    }
}
