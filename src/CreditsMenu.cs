/*
 * A BaseMenu that only adds an inspector-set tween group number.
 */
using UnityEngine;

public class CreditsMenu : BaseMenu
{
    public int tweenGroupToReset;
}
