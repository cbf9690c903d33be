// Stands in for strange ioc's context (strange.extensions.context.impl): ContextView and the MVCS context that owns the binders and starts in its constructor.
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.impl;

namespace strange.extensions.context.impl
{
	public class ContextView : MonoBehaviour
	{
		public MVCSContext context;

		protected virtual void OnDestroy()
		{
			if (context != null)
				context.OnRemove();
		}
	}

	public class MVCSContext
	{
		public static MVCSContext firstContext;

		public GameObject contextView { get; private set; }
		public InjectionBinder injectionBinder { get; private set; }
		public CommandBinder commandBinder { get; private set; }
		public MediationBinder mediationBinder { get; private set; }

		public MVCSContext(MonoBehaviour view)
		{
			contextView = view.gameObject;
			if (firstContext == null)
				firstContext = this;
			injectionBinder = new InjectionBinder();
			commandBinder = new CommandBinder(injectionBinder);
			mediationBinder = new MediationBinder(injectionBinder);
			injectionBinder.Bind<GameObject>().ToValue(contextView).ToName(ContextKeys.CONTEXT_VIEW);
			mapBindings();
			Launch();
		}

		protected virtual void mapBindings()
		{
		}

		/// <summary>
		/// Does nothing here; in strange, the MVCS context's Launch dispatches the start event that
		/// runs the startup commands.
		/// </summary>
		public virtual void Launch()
		{
		}

		public virtual void OnRemove()
		{
			if (firstContext == this)
				firstContext = null;
		}
	}
}
