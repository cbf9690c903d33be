/*
 * Lets injected plain C# objects run Unity coroutines. After injection it adds a
 * RoutineRunnerBehaviour to the context view GameObject and forwards start and stop calls to it.
 */
using System.Collections;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.injector.api;

namespace Fentaza.Framework
{
	/// <summary>
	/// Binding at CROSS_CONTEXT scope gives one runner to every context that injects
	/// IRoutineRunner.
	/// </summary>
	[Implements(typeof(IRoutineRunner), InjectionBindingScope.CROSS_CONTEXT)]
	public class RoutineRunner : IRoutineRunner
	{
		public RoutineRunner()
		{
		}

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		RoutineRunnerBehaviour mb;

		/// <summary>
		/// Runs after contextView is injected. Until it runs, mb is null and both forwarding
		/// methods throw.
		/// </summary>
		[PostConstruct]
		public void PostConstruct()
		{
			mb = contextView.AddComponent<RoutineRunnerBehaviour>();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return mb.StartCoroutine(routine);
		}

		/// <summary>
		/// Unity stops a routine only when given the same IEnumerator object that was started.
		/// </summary>
		public void StopCoroutine(IEnumerator routine)
		{
			mb.StopCoroutine(routine);
		}
	}

	public class RoutineRunnerBehaviour : MonoBehaviour
	{
		public RoutineRunnerBehaviour()
		{
		}
	}
}
