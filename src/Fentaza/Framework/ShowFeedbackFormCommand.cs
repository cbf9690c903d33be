/*
 * Command that forwards a feedback-form request to the injected crash reporting service's
 * ShowFeedbackForm.
 */
namespace Fentaza.Framework
{

    using strange.extensions.command.impl;

    public class ShowFeedbackFormCommand : Command
	{
        [Inject]
        public ICrashlyticsService service { get; set; }

        public override void Execute()
        {
            service.ShowFeedbackForm();
        }
  
    }

}
