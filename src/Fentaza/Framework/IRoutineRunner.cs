/*
 * Matches the signatures of MonoBehaviour's StartCoroutine and StopCoroutine, so a MonoBehaviour
 * can implement it with no extra code.
 */
using System.Collections;
using UnityEngine;

namespace Fentaza.Framework
{
    public interface IRoutineRunner
    {
        Coroutine StartCoroutine(IEnumerator routine);

        void StopCoroutine(IEnumerator routine);
    }
}
