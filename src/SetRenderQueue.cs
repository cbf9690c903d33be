/*
 * Sets the render queue of this object's material to renderQueue on Awake and can switch it back
 * to the queue the material had before.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
	public int renderQueue = 3000;

    Material _mMat;

    /// <summary>
    /// Copies the renderer's shared material and assigns the copy, so queue changes touch only this
    /// renderer and not other objects sharing the material; HideAndDontSave keeps the copy out of
    /// the hierarchy and scene saving.
    /// </summary>
    public Material mMat
    {
        get
        {
            if (_mMat == null)
            {
                Renderer ren = GetComponent<Renderer>();
                if(ren == null)
                {
                    ParticleSystem particle = GetComponent<ParticleSystem>();
                    if(particle != null) ren = particle.GetComponent<Renderer>();
                }

                if (ren != null)
                {
                    _mMat = new Material(ren.sharedMaterial);
                    _mMat.hideFlags = HideFlags.HideAndDontSave;
                    ren.material = _mMat;
                }
            }
            return _mMat;
        }
    }

    int originalQueue;

    void Awake ()
	{
        originalQueue = mMat.renderQueue;
        SetLayer();
    }

    public void SetLayer()
    {
        if(mMat.renderQueue != renderQueue) mMat.renderQueue = renderQueue;
    }

    public void RestoreLayer()
    {
        if (mMat.renderQueue != originalQueue) mMat.renderQueue = originalQueue;
    }
}
