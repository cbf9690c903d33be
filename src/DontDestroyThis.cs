/*
 * Keeps its GameObject alive across scene loads once Awake runs.
 */
using UnityEngine;

public class DontDestroyThis : MonoBehaviour
{
  void Awake()
  {
    DontDestroyOnLoad(gameObject);
  }
}
