/*
 * Parameterless Strange signal type whose identity alone carries the force-crash request.
 */
namespace Fentaza.Framework
{

    using strange.extensions.signal.impl;

    public class ForceAppCrashSignal : Signal { }

}
