using UnityEngine;

namespace Host
{
	// The page in a shown web view (the UniWebView stand-in loads none): `page MESSAGE` is a message the page sends (e.g.
	// uniwebview://closepage), `page close` the view's close button.
	public static partial class Commands
	{
		static readonly bool webViewCommands = Add("page", Page);

		static string Page(string arg)
		{
			UniWebView web = null;
			foreach (UniWebView w in Object.FindObjectsOfType<UniWebView>())
				if (w.shown) web = w;
			if (web == null) return "no web view is shown";
			if (arg == "close") return web.Close() ? "closed the web view" : "the web view stays";
			if (arg.Length == 0) return "usage: page MESSAGE|close";
			web.ReceiveMessage(arg);
			return "the page sent " + arg;
		}
	}
}
