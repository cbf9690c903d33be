// Stands in for strange ioc's mediation (strange.extensions.mediation.impl): views register with their context, get injected and get their bound mediator.
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.injector.impl;

namespace strange.extensions.mediation.impl
{
	public class View : MonoBehaviour
	{
		internal MVCSContext context;
		internal readonly List<Mediator> mediators = new List<Mediator>();

		protected virtual void Awake()
		{
			if (context == null)
				Register(false);
		}

		protected virtual void Start()
		{
			if (context == null)
				Register(true);
		}

		protected virtual void OnDestroy()
		{
			if (context != null)
				context.mediationBinder.Remove(this);
		}

		void Register(bool orFirstContext)
		{
			MVCSContext found = null;
			for (Transform t = transform; t != null && found == null; t = t.parent)
			{
				var cv = t.GetComponent<ContextView>();
				if (cv != null)
					found = cv.context;
			}
			if (found == null && orFirstContext)
				found = MVCSContext.firstContext;
			if (found == null)
				return;
			context = found;
			found.mediationBinder.Register(this);
		}
	}

	public class Mediator : MonoBehaviour
	{
		public virtual void OnRegister()
		{
		}

		public virtual void OnRemove()
		{
		}
	}

	public class MediationBinding
	{
		internal readonly List<Type> mediators = new List<Type>();

		public MediationBinding To<T>() where T : Mediator
		{
			mediators.Add(typeof(T));
			return this;
		}
	}

	public class MediationBinder
	{
		readonly InjectionBinder injectionBinder;
		readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();

		public MediationBinder(InjectionBinder injectionBinder)
		{
			this.injectionBinder = injectionBinder;
		}

		public MediationBinding Bind<T>() where T : View
		{
			var binding = new MediationBinding();
			bindings[typeof(T)] = binding;
			return binding;
		}

		internal void Register(View view)
		{
			injectionBinder.Inject(view);
			MediationBinding binding;
			if (!bindings.TryGetValue(view.GetType(), out binding))
				return;
			var self = new Dictionary<Type, object>();
			// Maps the view under each class from its own type up to, but not including, View.
			// Strange ioc maps it under the view's bound type, or its abstraction.
			for (var t = view.GetType(); t != typeof(View); t = t.BaseType)
				self[t] = view;
			foreach (var type in binding.mediators)
			{
				var mediator = (Mediator)view.gameObject.AddComponent(type);
				injectionBinder.Inject(mediator, self);
				view.mediators.Add(mediator);
				mediator.OnRegister();
			}
		}

		internal void Remove(View view)
		{
			foreach (var mediator in view.mediators)
				mediator.OnRemove();
			view.mediators.Clear();
			view.context = null;
		}
	}
}
