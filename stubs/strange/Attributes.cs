// Stands in for strange ioc's injection attributes ([Inject], [Inject(name)], [PostConstruct], [Implements]) and its key enums.
using System;
using strange.extensions.injector.api;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class InjectAttribute : Attribute
{
	public readonly object name;

	public InjectAttribute() { }

	public InjectAttribute(object name)
	{
		this.name = name;
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class PostConstructAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Class)]
public class ImplementsAttribute : Attribute
{
	public readonly Type type;
	public readonly InjectionBindingScope scope;

	public ImplementsAttribute(Type type, InjectionBindingScope scope = InjectionBindingScope.SINGLE_CONTEXT)
	{
		this.type = type;
		this.scope = scope;
	}
}

namespace strange.extensions.injector.api
{
	public enum InjectionBindingScope
	{
		SINGLE_CONTEXT,
		CROSS_CONTEXT
	}
}

namespace strange.extensions.context.api
{
	public enum ContextKeys
	{
		/// <summary>
		/// Only CONTEXT_VIEW exists here, while strange ioc's ContextKeys also has CONTEXT and the
		/// dispatcher keys.
		/// </summary>
		CONTEXT_VIEW
	}
}

namespace strange.framework.api
{
	public interface IInstanceProvider
	{
		T GetInstance<T>();
	}
}
