using UnityEngine;

#if UNITY_EDITOR
[ExecuteInEditMode]
#endif
public class RealTimeParticle : MonoBehaviour
{
  ParticleSystem p;

  void Awake()
  {
    p = GetComponent<ParticleSystem>();
  }

  void Update()
  {
    if(p != null && Time.timeScale != 1f )
    {
      float newScale = 1f - Time.timeScale;

#if UNITY_EDITOR
      if (UnityEditor.EditorApplication.isPlaying == false)
        p.Simulate((float)(newScale * UnityEditor.EditorApplication.timeSinceStartup), true);

      else
#endif
        p.Simulate(newScale * Time.unscaledDeltaTime, true);

    }
  }
}
