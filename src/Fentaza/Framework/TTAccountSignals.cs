using System;
using strange.extensions.signal.impl;

namespace Fentaza.Framework
{
	public class LoginSuccessSignal : Signal
	{
	}

	public class CancelLoginSignal : Signal
	{
	}

	public class CreateMatchSignal : Signal<string, TTPlayerModel, Action<TTMatchModel>>
	{
	}
}
