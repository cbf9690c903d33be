/*
 * Reports errors through Bugsnag. Init creates a GameObject named "Bugsnag" carrying the notifier
 * component, assigns the project key from FentazaCrashlyticsSettings and initializes it.
 * ForceAppCrash sends a handled InvalidOperationException through the static Notify call.
 */
namespace Fentaza.Framework
{

using System;
using UnityEngine;

using bugsnag = Bugsnag;


    public class BugsnagCrashlyticsService : ICrashlyticsService
    {

        public BugsnagCrashlyticsService()
        {
        }

        #region ICrashlyticsService implementation

        public void Init()
        {

            // Create a Bugsnag GameObject.
            var notifier = new GameObject("Bugsnag").AddComponent<bugsnag>();

            // Set your api key.
            notifier.BugsnagApiKey = FentazaCrashlyticsSettings.PROJECT_API_KEY;

            // Initialize Bugsnag.
            notifier.Init();
		}

		public void ForceAppCrash()
		{
            var exception = new InvalidOperationException("Non-fatal");
            bugsnag.Notify(exception);

        }

        public void ShowFeedbackForm()
        {

        }

        #endregion
    }


}
