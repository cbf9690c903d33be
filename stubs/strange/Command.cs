// Stands in for strange ioc's commands (strange.extensions.command.impl): a fresh command per dispatch with the signal's values injected by type, sequences, Retain/Release and Fail.
using System;
using System.Collections.Generic;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.impl
{
	public abstract class Command
	{
		internal bool retained, executing, finished, failed;
		internal Action<Command> done;

		public InjectionBinder injectionBinder { get; set; }

		public abstract void Execute();

		public void Retain()
		{
			retained = true;
		}

		public void Release()
		{
			retained = false;
			if (!executing)
				Finish();
		}

		/// <summary>
		/// This only sets the flag, which a sequence checks when this command finishes. Strange
		/// ioc's Fail asks the command binder to stop the sequence.
		/// </summary>
		public virtual void Fail()
		{
			failed = true;
		}

		internal void Finish()
		{
			if (finished)
				return;
			finished = true;
			if (done != null)
				done(this);
		}
	}

	public class CommandBinding
	{
		internal readonly List<Type> commands = new List<Type>();
		internal bool sequence, once;

		public CommandBinding To<T>() where T : Command
		{
			commands.Add(typeof(T));
			return this;
		}

		public CommandBinding InSequence()
		{
			sequence = true;
			return this;
		}

		public CommandBinding Once()
		{
			once = true;
			return this;
		}
	}

	public class CommandBinder
	{
		readonly InjectionBinder injectionBinder;

		public CommandBinder(InjectionBinder injectionBinder)
		{
			this.injectionBinder = injectionBinder;
		}

		public CommandBinding Bind<T>() where T : BaseSignal
		{
			var signal = (BaseSignal)injectionBinder.GetInstance(typeof(T), null, null);
			var binding = new CommandBinding();
			signal.commandListener = values => Run(signal, binding, values);
			return binding;
		}

		void Run(BaseSignal signal, CommandBinding binding, object[] values)
		{
			if (binding.once)
				signal.commandListener = null;
			// Values are keyed by parameter type, so two parameters of one type keep only the last
			// value, where strange ioc throws instead.
			var payload = new Dictionary<Type, object>();
			for (int i = 0; i < values.Length; i++)
				payload[signal.ParameterTypes[i]] = values[i];
			if (!binding.sequence)
			{
				foreach (var t in binding.commands)
					Execute(t, payload, null);
				return;
			}
			int next = 0;
			Action<Command> step = null;
			step = previous =>
			{
				if ((previous == null || !previous.failed) && next < binding.commands.Count)
					Execute(binding.commands[next++], payload, step);
			};
			step(null);
		}

		void Execute(Type type, IDictionary<Type, object> payload, Action<Command> done)
		{
			var command = (Command)Activator.CreateInstance(type);
			command.injectionBinder = injectionBinder;
			injectionBinder.Inject(command, payload);
			command.done = done;
			command.executing = true;
			try
			{
				command.Execute();
			}
			finally
			{
				command.executing = false;
			}
			if (!command.retained)
				command.Finish();
		}
	}
}
