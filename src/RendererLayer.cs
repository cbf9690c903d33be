/*
 * On Awake, copies sortLayer into this object's Renderer sorting layer name.
 */
using UnityEngine;

public class RendererLayer : MonoBehaviour {
	public string sortLayer;
	void Awake () {
		ParticleSystem par = GetComponent<ParticleSystem>();
		if(par)
		{
			par.GetComponent<Renderer>().sortingLayerName = sortLayer;
		}
		else
		{		
			GetComponent<Renderer>().sortingLayerName = sortLayer;
		}
	}
}
