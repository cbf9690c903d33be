/*
 * Registry of point attractors keyed by their center Transform; adding a source for a center that
 * is already registered replaces it. A caller tests IsValid against a pick-up type, then calls
 * ApplyForce to add that source's pull to a velocity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct GravitySource {
	public static Dictionary<Transform, GravitySource> gravitySources = new Dictionary<Transform, GravitySource>();
	public static void AddGravitySource(Transform center, Vector3 offset, float force, float radius, params Type[] filters) {
		GravitySource.gravitySources[center] = new GravitySource() { center = center, offset = offset, force = force, radius = radius, filters = filters };
	}
	
	public static void RemoveGravitySource(Transform center) {
		gravitySources.Remove(center);
	}
	
	public Transform center;
	public Vector3 offset;
	public float force;
	public float radius;
	public Type[] filters;
	
	public bool IsValid(Type pickUpType) {
		// No filters means every type is accepted; otherwise the type must equal one of the listed
		// types exactly.
		if (filters == null || filters.Length <= 0)
			return true;
		
		foreach (Type t in filters) {
			if (pickUpType == t)
				return true;
		}
		
		return false;
	}
	
	public Vector3 ApplyForce(Vector3 position, Vector3 vo) {
		Vector3 source = this.center.position + this.offset;
		
		Vector3 dir = source - position;
		float sqrDistance = dir.sqrMagnitude;
		// The pull has the same strength anywhere inside the radius: with radius 5 and force 2, a
		// point 3 units away gains 2 units of velocity toward the source.
		if (sqrDistance <= radius * radius) {
			float distance = Mathf.Sqrt(sqrDistance);
			dir /= distance;
			// Scales the vertical pull by gravity y over -10, so with Unity's default gravity of
			// -9.81 the y part is multiplied by 0.981.
			dir.y *= Physics2D.gravity.y / -10f;
			
			vo += dir * this.force;
		}
		
		return vo;
	}
}
