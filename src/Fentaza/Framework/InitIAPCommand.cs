/*
 * Command that starts IAP initialization and stays alive until the service reports completion. It
 * releases on completion whether init succeeded or failed.
 */
namespace Fentaza.Framework
{

    using strange.extensions.command.impl;

    public class InitIAPCommand : Command
    {
        [Inject]
        public IIAPService iapService { get; set; }

        public override void Execute()
        {
            TTDebug.Log("Initialize In App Purchase");

            // Retain keeps Strange from finishing the command when Execute returns.
            Retain();

            // Subscribes before Init so that a completion raised during Init still arrives.
            iapService.onInitComplete += OnIAPInitComplete;
            iapService.Init();
        }

        void OnIAPInitComplete(bool isSuccess)
        {
            Release();
        }
    }

}
