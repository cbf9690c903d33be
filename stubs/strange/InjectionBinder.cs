// Stands in for strange ioc's injector (strange.extensions.injector.impl): bindings by type and name, singletons, values, [Implements], property/field injection and [PostConstruct].
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.framework.api;
using strange.extensions.signal.impl;

namespace strange.extensions.injector.impl
{
	public class InjectionException : Exception
	{
		public InjectionException(string message) : base(message) { }
	}

	public class InjectionBinding
	{
		readonly InjectionBinder binder;
		internal readonly Type type;
		internal object name;
		internal Type implementation;
		internal object value;
		internal bool singleton, hasValue, injected;

		internal InjectionBinding(InjectionBinder binder, Type type)
		{
			this.binder = binder;
			this.type = type;
			implementation = type;
		}

		public InjectionBinding To<T>()
		{
			implementation = typeof(T);
			return this;
		}

		public InjectionBinding ToSingleton()
		{
			singleton = true;
			return this;
		}

		public InjectionBinding ToValue(object o)
		{
			value = o;
			hasValue = true;
			return this;
		}

		public InjectionBinding ToName(object key)
		{
			binder.Rename(this, key);
			return this;
		}
	}

	public class InjectionBinder : IInstanceProvider
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		readonly Dictionary<Tuple<Type, object>, InjectionBinding> bindings = new Dictionary<Tuple<Type, object>, InjectionBinding>();

		public InjectionBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		public InjectionBinding Bind(Type type)
		{
			var binding = new InjectionBinding(this, type);
			bindings[Tuple.Create(type, (object)null)] = binding;
			return binding;
		}

		internal void Rename(InjectionBinding binding, object key)
		{
			bindings.Remove(Tuple.Create(binding.type, binding.name));
			binding.name = key;
			bindings[Tuple.Create(binding.type, key)] = binding;
		}

		public T GetInstance<T>()
		{
			return (T)GetInstance(typeof(T), null, null);
		}

		public object GetInstance(Type type, object name, IDictionary<Type, object> extra)
		{
			object v;
			if (name == null && extra != null && extra.TryGetValue(type, out v))
				return v;
			InjectionBinding binding;
			if (!bindings.TryGetValue(Tuple.Create(type, name), out binding))
				binding = Implicit(type, name);
			if (binding.hasValue)
			{
				if (!binding.injected)
				{
					binding.injected = true;
					Inject(binding.value);
				}
				return binding.value;
			}
			if (!binding.singleton)
				return Create(binding.implementation);
			if (!binding.injected)
			{
				binding.injected = true;
				binding.value = Activator.CreateInstance(binding.implementation);
				Inject(binding.value);
			}
			return binding.value;
		}

		InjectionBinding Implicit(Type type, object name)
		{
			// A concrete signal type with no binding is bound as a singleton on first request,
			// where strange's injector throws for a missing binding.
			if (name == null && !type.IsAbstract && typeof(BaseSignal).IsAssignableFrom(type))
				return Bind(type).ToSingleton();
			// Searches the requested type's own assembly and binds the first class whose
			// [Implements] names that type, as a singleton. The attribute's scope is ignored,
			// unlike strange, where CROSS_CONTEXT shares the binding across contexts.
			if (name == null && (type.IsInterface || type.IsAbstract))
			{
				foreach (var t in type.Assembly.GetTypes())
				{
					var a = t.GetCustomAttribute<ImplementsAttribute>();
					if (a != null && a.type == type)
					{
						var binding = Bind(type).ToSingleton();
						binding.implementation = t;
						return binding;
					}
				}
			}
			throw new InjectionException("No binding for " + type.Name + (name != null ? " named " + name : ""));
		}

		object Create(Type type)
		{
			var o = Activator.CreateInstance(type);
			Inject(o);
			return o;
		}

		public void Inject(object target, IDictionary<Type, object> extra = null)
		{
			if (target == null)
				return;
			var chain = new List<Type>();
			for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
				chain.Insert(0, t);
			foreach (var t in chain)
			{
				foreach (var p in t.GetProperties(Members))
				{
					var a = p.GetCustomAttribute<InjectAttribute>();
					if (a != null)
						p.SetValue(target, GetInstance(p.PropertyType, a.name, extra));
				}
				foreach (var f in t.GetFields(Members))
				{
					var a = f.GetCustomAttribute<InjectAttribute>();
					if (a != null)
						f.SetValue(target, GetInstance(f.FieldType, a.name, extra));
				}
			}
			foreach (var t in chain)
				foreach (var m in t.GetMethods(Members))
					if (m.GetCustomAttribute<PostConstructAttribute>() != null)
						m.Invoke(target, null);
		}
	}
}
