/*
 * Keeps a 3D renderer or particle system ordered against an NGUI widget by setting its material's
 * render queue each frame to the widget's draw call queue plus offset. The mat property lazily
 * copies the renderer's shared material and assigns the copy, so queue changes touch only this
 * object; it stays null when no renderer is found.
 */
using UnityEngine;

public class UISort : MonoBehaviour {

    public UIWidget widgetRef;
    private Material _mMat;
    public int offset = 1;

    public Material mat
    {
        get
        {
            if (_mMat == null)
            {
                Renderer ren = GetComponent<Renderer>();
                if (ren == null)
                {
                    ParticleSystem ps = GetComponent<ParticleSystem>();
                    if (ps != null)
                    {
                        ren = ps.GetComponent<Renderer>();
                    }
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
	
	void LateUpdate () {
        if (widgetRef != null && widgetRef.drawCall != null)
        {
            // Example: a draw call queue of 3000 with offset 1 gives 3001.
            mat.renderQueue = widgetRef.drawCall.renderQueue + offset;
        }
	}
}
