/*
 * Holds in-app purchase configuration as a Unity ScriptableObject: the active IAP plugin, a
 * merchant ID and a list of key-to-ID records. A lazily loaded singleton serves the static lookups
 * and IAPMerchantID. Setters call DirtyEditor only when the value actually changes.
 */
namespace Fentaza.Framework
{
    using System.Collections.Generic;
    using System.Linq;
    using System;

    using UnityEngine;

    /// <summary>
    /// One pairing of a lookup key with a store product ID. It is Serializable so that Unity stores
    /// the list inside the asset.
    /// </summary>
    [Serializable]
    public class FentazaIAPRecord
    {
        public string IAPkey;
        public string IAPid;
    }


    public class FentazaIAPSettings : ScriptableObject
    {

        const string fentazaIAPSettingsAssetName = "FentazaIAPSettings";
        const string fentazaIAPSettingsPath = "Fentaza Configuration/Resources";
        const string fentazaIAPSettingsAssetExtension = ".asset";

        static FentazaIAPSettings _instance;
        private static FentazaIAPSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Resources.Load finds the asset by name alone, so it must sit in a Resources
                    // folder. The 'as' cast yields null if the loaded object has another type.
                    _instance = Resources.Load(fentazaIAPSettingsAssetName) as FentazaIAPSettings;
                    if (_instance == null)
                    {
                        // The fallback instance lives only in memory and has an empty record list,
                        // so every lookup returns false.
                        _instance = CreateInstance<FentazaIAPSettings>();
                    }
                }

                return _instance;
            }
        }

        [SerializeField] FentazaIAPEnum _activeIAPplugin;

        public FentazaIAPEnum activeIAPplugin
        {
            get
            {
                return _activeIAPplugin;
            }
            set
            {
                if (_activeIAPplugin != value)
                {
                    _activeIAPplugin = value;
                    DirtyEditor();
                }
            }
        }


        [SerializeField] string _merchantID;

        public string merchantId
        {
            get
            {
                return _merchantID;
            }
            set
            {
                if (_merchantID != value)
                {
                    _merchantID = value;
                    DirtyEditor();
                }
            }
        }

        public static bool TryGetIAPId(string IAPkey, out string IAPid)
        {
            try
            {
                // Single throws when no record matches or when more than one does, and the catch
                // turns either case into false with an empty ID. Matching ignores case, so "Gems"
                // finds a record keyed "gems".
                IAPid = Instance._fentazaIAPs.Single(item => item.IAPkey.Equals(IAPkey, StringComparison.CurrentCultureIgnoreCase)).IAPid;
            }
            catch
            {
                IAPid = string.Empty;
                return false;
            }

            return true;
        }

        public static bool TryGetIAPkey(string IAPid)
        {
            try
            {
                IAPid = Instance._fentazaIAPs.Single(item => item.IAPid.Equals(IAPid, StringComparison.CurrentCultureIgnoreCase)).IAPkey;
            }
            catch
            {
                IAPid = string.Empty;
                return false;
            }

            return true;
        }

        public static string IAPMerchantID
        {
            get
            {
                return Instance._merchantID;
            }
        }

        [SerializeField] List<FentazaIAPRecord> _fentazaIAPs = new List<FentazaIAPRecord>();

        public List<FentazaIAPRecord> fentazaIAPs
        {
            get
            {
                return _fentazaIAPs;
            }
        }


        static void DirtyEditor()
        {
        }

    }

}
