/*
 * Keeps a shadow sprite under its parent, either at a fixed y or on the surface a downward raycast
 * finds. The shadow grows and fades as the parent gets farther away.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
	
	public LayerMask filter;
	public float maxDistance = 5f;
	
	public float maxScale = 1.5f;
	
	public bool simpleShadow;
	public float simpleShadowPosition;
	
	private Transform origin;
	private Vector2 initScl;
	private SpriteRenderer sr;
	private float initAlpha;
	private RaycastHit2D[] hit;
	
	void Awake()
	{
		origin = transform.parent;
		initScl = transform.localScale;
		// The renderer must be a SpriteRenderer, or this cast throws.
		sr = (SpriteRenderer)GetComponent<Renderer>();
		initAlpha = sr.color.a;
		hit = new RaycastHit2D[1];
	}
	
	void Update()
	{
		if (simpleShadow) {
			Vector3 pos = transform.position;
			Color col = sr.color;
			
			float dist = Mathf.Abs (simpleShadowPosition - origin.position.y);
			
			pos.y = simpleShadowPosition;
			
			float sclRev = 1f;
			// Example: maxDistance 5, maxScale 1.5 and distance 2.5 give scale 1.25 and alpha 0.5,
			// capped at the starting alpha. Past maxDistance the alpha is 0, but the scale keeps
			// growing.
			sclRev += (maxScale - 1f) * (dist / maxDistance);
			
			col.a = Mathf.Clamp(1f - dist / maxDistance, 0, initAlpha);
			
			transform.position = pos;
			transform.localScale = new Vector3(initScl.x * sclRev, initScl.y * sclRev, 1f);
			sr.color = col;
		} else {
			int _hit = Physics2D.RaycastNonAlloc(origin.position, new Vector2(0, -1), hit, maxDistance, filter.value);
			
			Color col = sr.color;
			
			if (_hit > 0) {
				Vector3 pos = transform.position;
				
				float dist = Mathf.Abs(hit[0].point.y - origin.position.y);
				
				pos.y = hit[0].point.y;
				
				float sclRev = 1f;
				sclRev += (maxScale - 1f) * (dist / maxDistance);
				
				col.a = Mathf.Clamp(1f - dist / maxDistance, 0, initAlpha);
				
				transform.position = pos;
				transform.localScale = new Vector3(initScl.x * sclRev, initScl.y * sclRev, 1f);
			} else {
				// With nothing within maxDistance, the shadow is hidden and keeps its last
				// position.
				col.a = 0f;
			}
			
			sr.color = col;
		}
	}
}
