/*
 * Declares an in-app purchase contract whose provider enum has Unibill as its only member.
 * Purchases and restores are requested by method call. Init complete, purchase complete, purchase
 * failed, restore complete and fake purchase are reported through five events whose handler types
 * come from FentazaSDKDelegate. Two read-only flags expose readiness and whether a purchase is in
 * progress, and GetLocalizedPrice returns a string for an item ID.
 */
namespace Fentaza.Framework
{
    public enum FentazaIAPEnum
    {
        Unibill
    }

    public interface IIAPService
    {
        event FentazaSDKDelegate.IAPPurchaseCompleteHandler onPurchaseComplete;

        event FentazaSDKDelegate.IAPPurchaseFailedHandler onPurchaseFailed;

        event FentazaSDKDelegate.IAPinitCompleteHandler onInitComplete;

        event FentazaSDKDelegate.IAPRestoreCompleteHandler onRestoreComplete;

        event FentazaSDKDelegate.IAPFakePurchaseHandler onFakePurchase;

        bool isIAPready { get; }

        bool isIAPinProcess { get; }

        void Init();

        void Destroy();

        void Purchase(string itemID);

        void Restore();

        string GetLocalizedPrice(string itemID);
    }
}
