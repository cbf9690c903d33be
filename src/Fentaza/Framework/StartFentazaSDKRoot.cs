/*
 * Declares a parameterless StartSignal and the scene root ContextView that builds the
 * FentazaSDKContext. A static reference keeps one root at a time.
 */
namespace Fentaza.Framework
{

    using UnityEngine;

    using strange.extensions.context.api;
    using strange.extensions.context.impl;
    using strange.extensions.signal.impl;

    public class StartSignal : Signal { }

    public class FentazaSDKRoot : ContextView
	{

        static FentazaSDKRoot _instance;

        public FentazaSDKRoot()
        {
        }

        void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
            else if (_instance != this)
            {
                // A later root destroys its own GameObject and returns before building a context,
                // so only the first root creates one.
                Destroy(this.gameObject);
                return;
            }

            context = new FentazaSDKContext(this);
        }

    }


}
