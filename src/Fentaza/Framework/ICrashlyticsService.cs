/*
 * Declares a crash-reporting contract with initialization, a forced app crash and a feedback form.
 */
namespace Fentaza.Framework
{
    public interface ICrashlyticsService
    {
        void Init();

        void ForceAppCrash();

        void ShowFeedbackForm();
    }
}
