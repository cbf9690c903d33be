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

	/// <summary>
	/// The e-mail to sign in with, and the result's callback.
	/// </summary>
	public class LoginFentazaSignal : Signal<string, Action<bool>>
	{
	}

	/// <summary>
	/// An item request the player was asked for, and whether it is fulfilled (true) or turned down.
	/// </summary>
	public class AnswerItemRequestSignal : Signal<TTItemRequestModel, bool>
	{
	}

	public class CreateMatchSignal : Signal<string, TTPlayerModel, Action<TTMatchModel>>
	{
	}
}
