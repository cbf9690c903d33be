/*
 * Parameterless Strange signal type whose identity alone carries the show-feedback-form request.
 */
namespace Fentaza.Framework
{

    using strange.extensions.signal.impl;

	public class ShowFeedbackFormSignal : Signal { }

}
