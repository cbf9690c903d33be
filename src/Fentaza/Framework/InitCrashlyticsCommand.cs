/*
 * Command that logs a tagged line and then initializes the injected crash reporting service within
 * Execute.
 */
namespace Fentaza.Framework
{

    using strange.extensions.command.impl;

    public class InitCrashlyticsCommand : Command
	{
        [Inject]
        public ICrashlyticsService service { get; set; }

        public override void Execute()
        {
            TTDebug.Log("[Crashlytics] Init");
            service.Init();
        }

    }

}
