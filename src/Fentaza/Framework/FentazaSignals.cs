/*
 * Declares StrangeIoC signal types with no behaviour of their own. Each one's generic arguments
 * set the payload it dispatches, and these payloads line up with the parameters of the
 * TTNavigationController methods of similar names.
 */
using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Fentaza.Framework
{
	public class ShowViewSignal : Signal<TTViewType>
	{
	}

	public class ShowMatchModalSignal : Signal<TTMatchModal, TTMatchModel>
	{
	}

	public class ShowLoginModalSignal : Signal<TTLoginModal>
	{
	}

	public class HideModalSignal : Signal
	{
	}

	/// <summary>
	/// The payload is the message text plus a callback that may be null.
	/// </summary>
	public class ShowAlertSignal : Signal<string, Action>
	{
	}

	public class ShowLoadingSignal : Signal<string>
	{
	}

	public class HideLoadingSignal : Signal
	{
	}

	public class ShowToastSignal : Signal<List<string>, Action>
	{
	}

	public class HideFentazaViewSignal : Signal
	{
	}

	public class DestroyViewsAndModalsSignal : Signal
	{
	}
}
