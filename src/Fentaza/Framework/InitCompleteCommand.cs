/*
 * Last step of the start sequence: it logs completion and calls InitCompleted, which sets the init
 * flag and raises the init-complete event.
 */
namespace Fentaza.Framework
{

    using strange.extensions.command.impl;

    public class InitCompleteCommand : Command
    {
        [Inject]
        public IFentazaSDKConfig fentazaSDKconfig { get; set; }

        public override void Execute()
        {
            TTDebug.Log("[Fentaza SDK] Init Complete");
            fentazaSDKconfig.InitCompleted();
        }
    }

}
