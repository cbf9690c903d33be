using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Fentaza.Framework;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Host
{
	// The SDK's surface: `sdk SIGNAL [ARGS]` dispatches one of its signals through its context as a caller would; `screen` shows its uGUI texts; `analytics` the events it collected.
	public static partial class Commands
	{
		static readonly bool sdkCommands = Add("analytics", Analytics) && Add("sdk", Sdk) && Add("type", TypeText);

		static string Analytics(string arg)
		{
			StringBuilder b = new StringBuilder();
			foreach (AnalyticsCollector.Event e in AnalyticsCollector.Events)
			{
				b.Append("analytics: ").Append(e.name);
				if (e.data != null)
					foreach (var pair in e.data) b.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
				b.Append('\n');
			}
			return b.ToString().TrimEnd();
		}

		// ARGS fill the signal's payload in order: words or "quoted text"; a list of strings as "a|b"; a model from its constructor's arguments (an address or player as JSON).
		// Callbacks print what they are handed, when they are called.
		static string Sdk(string arg)
		{
			FentazaSDKRoot root = UnityEngine.Object.FindObjectOfType<FentazaSDKRoot>();
			if (root == null || root.context == null) return "the SDK has not started";
			List<string> words = new List<string>();
			foreach (Match m in Regex.Matches(arg, "\\{.*\\}|\"([^\"]*)\"|\\S+")) words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Value);
			if (words.Count == 0) return "usage: sdk SIGNAL [ARGS]";
			string name = words[0].EndsWith("Signal") ? words[0] : words[0] + "Signal";
			Type type = typeof(FentazaSDKRoot).Assembly.GetType("Fentaza.Framework." + name);
			if (type == null || !typeof(BaseSignal).IsAssignableFrom(type)) return "no SDK signal " + words[0];
			BaseSignal signal = (BaseSignal)root.context.injectionBinder.GetInstance(type, null, null);
			Type[] types = signal.ParameterTypes;
			object[] args = new object[types.Length];
			int next = 1;
			try
			{
				for (int i = 0; i < types.Length; i++) args[i] = SdkArgument(types[i], name, words, ref next, Array.FindAll(types[(i + 1)..], t => !typeof(Delegate).IsAssignableFrom(t)).Length);
			}
			catch (Exception e)
			{
				return "usage: sdk " + name + " " + string.Join(" ", Array.ConvertAll(types, t => t.Name)) + " (" + e.Message + ")";
			}
			int crashes = Bugsnag.notified.Count;
			type.GetMethod("Dispatch").Invoke(signal, args);
			string answer = "sent " + name;
			for (int i = crashes; i < Bugsnag.notified.Count; i++) answer += "\nthe crash reporter recorded: " + Bugsnag.notified[i].GetType().Name + ": " + Bugsnag.notified[i].Message;
			return answer;
		}

		static object SdkArgument(Type type, string signal, List<string> words, ref int next, int later)
		{
			if (type == typeof(Action)) return SdkCallback(signal);
			if (typeof(Delegate).IsAssignableFrom(type))
				return typeof(Commands).GetMethod("SdkCallback1", BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(type.GetGenericArguments()).Invoke(null, new object[] { signal });
			if (type == typeof(List<string>)) return new List<string>(words[next++].Split('|'));
			if (type == typeof(LitJson.JsonData)) return LitJson.JsonMapper.ToObject(words[next++]);
			if (type == typeof(string)) return words[next++];
			if (type.IsEnum) return Enum.Parse(type, words[next++], true);
			if (type.IsPrimitive) return Convert.ChangeType(words[next++], type, CultureInfo.InvariantCulture);
			// A model: the constructor with the most arguments that the words left can fill.
			ConstructorInfo best = null;
			foreach (ConstructorInfo c in type.GetConstructors())
				if (c.GetParameters().Length <= words.Count - next - later && (best == null || c.GetParameters().Length > best.GetParameters().Length)) best = c;
			if (best == null) throw new ArgumentException("too few arguments");
			ParameterInfo[] ps = best.GetParameters();
			object[] values = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++) values[i] = SdkArgument(ps[i].ParameterType, signal, words, ref next, later);
			return best.Invoke(values);
		}

		static Action SdkCallback(string signal) { return () => Console.WriteLine("callback of " + signal); }
		static Action<T> SdkCallback1<T>(string signal) { return a => Console.WriteLine("callback of " + signal + ": " + SdkValue(a)); }

		static string SdkValue(object value)
		{
			if (value is IList)
			{
				List<string> items = new List<string>();
				foreach (object o in (IList)value) items.Add(SdkValue(o));
				return ((IList)value).Count + " [" + string.Join(", ", items) + "]";
			}
			return value == null ? "null" : value.ToString();
		}

		// `type NAME TEXT`: writes TEXT (a word or "quoted text") into a uGUI input field, as the on-screen keyboard would.
		static string TypeText(string arg)
		{
			Match m = Regex.Match(arg, "^(.+?) (?:\"([^\"]*)\"|(\\S+))$");
			if (!m.Success) return "usage: type NAME TEXT";
			GameObject go;
			Vector2 pos;
			string error = Target(m.Groups[1].Value, out go, out pos);
			if (error != null) return error;
			UnityEngine.UI.InputField input = go.GetComponent<UnityEngine.UI.InputField>();
			if (input == null) return PathOf(go) + " is no input field";
			input.text = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value;
			return "typed into " + PathOf(go);
		}

		// The uGUI part of `screen`: a Text's or InputField's text, and a shown web view's page.
		static string UguiText(GameObject g)
		{
			UnityEngine.UI.Text t = g.GetComponent<UnityEngine.UI.Text>();
			UnityEngine.UI.InputField input = g.GetComponent<UnityEngine.UI.InputField>();
			UniWebView web = g.GetComponent<UniWebView>();
			if (t != null && t.enabled) return "\nlabel " + PathOf(g) + ": " + t.text;
			if (input != null && input.enabled) return "\ninput " + PathOf(g) + ": " + input.text;
			if (web != null && web.shown) return "\nweb view " + PathOf(g) + ": " + web.url;
			return "";
		}
	}
}
