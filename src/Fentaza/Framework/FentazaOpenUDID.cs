/*
 * Stub for an open device identifier: every lookup returns a fixed message string, and opting out
 * only logs a warning.
 */
using System.Security.Cryptography;
using UnityEngine;

namespace Fentaza.Framework
{
	public class FentazaOpenUDID
    {
        public FentazaOpenUDID()
        {
        }

        public static string GetUDID()
        {
            return "Open UDID not supported";
        }

        /// <summary>
        /// to provide backward compatibility
        /// </summary>
        /// <returns></returns>
        public static string value()
        {
            return FentazaOpenUDID.GetUDID();
        }

        /// <summary>
        /// The flag is ignored and nothing is stored.
        /// </summary>
        public static void setOptOut(bool _opt_out)
        {
            Debug.LogWarning("Open UDID not supported");
        }
    }

}
