/*
 * Attaches a gravity source to the user on equip, limited to the types named in filters when any
 * are given. RemoveGravitySource undoes it by transform.
 */
using UnityEngine;
using System;

public class PickUpPuller : IItemFunctionEquip
{
    public Vector3 offset;
    public float force;
    public float radius;

    public string[] filters;

    public void OnEquip(DefaultBehavior user)
    {
        if (filters != null && filters.Length > 0)
        {
            Type[] types = new Type[filters.Length];
            for (int i = 0; i < filters.Length; i++)
            {
                // Type.GetType returns null for a name it cannot resolve, and that null is passed
                // on in the array.
                types[i] = Type.GetType(filters[i]);
            }
            GravitySource.AddGravitySource(user.transform, offset, force, radius, types);
        }
        else
        {
            GravitySource.AddGravitySource(user.transform, offset, force, radius);
        }
    }
}
