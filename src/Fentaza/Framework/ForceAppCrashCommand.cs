/*
 * Command that, when run, asks the injected crash reporting service to perform its ForceAppCrash
 * action.
 */
namespace Fentaza.Framework
{

    using strange.extensions.command.impl;



    public class ForceAppCrashCommand : Command
	{
        [Inject]
        public ICrashlyticsService service { get; set; }

        public override void Execute()
        {
            service.ForceAppCrash();
        }

	}

}
