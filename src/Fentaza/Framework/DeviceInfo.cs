/*
 * Produces a device identifier by asking an Android helper class for a UUID and hashing it with
 * MD5 into lowercase hex. A separate private routine can concatenate the hardware addresses of
 * physical network adapters.
 */
using System;

using System.Net.NetworkInformation;
using System.Security.Cryptography;
using UnityEngine;
using System.Text;

namespace Fentaza.Framework
{
	public class DeviceInfo : MonoBehaviour
	{
		public DeviceInfo() {
		}

		public static string GetUniqueID() {
			string uuid;
			string uniqueID;

			using ( AndroidJavaClass DeviceUUIDClass = new AndroidJavaClass("com.fentaza.util.DeviceInfo") ) {
				uuid = DeviceUUIDClass.CallStatic<string>("GetUUID");
				// A null or empty UUID makes MD5Hash return null, so callers get null instead of a
				// hash.
				uniqueID = DeviceInfo.MD5Hash( uuid );
			}

			return uniqueID;
		}

		/* Not really needed anymore */
		private static string GetMacAddress() {
			NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
			String sMacAddress = string.Empty;

			// Addresses of every matching adapter are appended with no separator, so two adapters
			// give one long string.
			for (int i = 0; i < nics.Length; i++) {
				NetworkInterface adapter = nics[i];

				bool isWiredEthernet = adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet;
				bool isEthernet3Megabit = adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet3Megabit;
				bool isFastEthernetFx = adapter.NetworkInterfaceType == NetworkInterfaceType.FastEthernetFx;
				bool isGigabitEthernet = adapter.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet;
				bool isFastEthernetT = adapter.NetworkInterfaceType == NetworkInterfaceType.FastEthernetT;
				bool isWireless80211 = adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211;
				
				if ( isWiredEthernet || isEthernet3Megabit || isFastEthernetFx || isFastEthernetT || isGigabitEthernet || isWireless80211 )
				{
					// Adapters whose description contains virtual, in any letter case, are left
					// out.
					if ( !adapter.Description.ToLower().Contains("virtual") )
						sMacAddress += adapter.GetPhysicalAddress().ToString();
				}
			}

			return sMacAddress;
		}

		private static string MD5Hash( string input ) {

			// Null or empty input returns null rather than a hash of nothing.
			if (input == null || input == string.Empty || input.Equals (string.Empty)) {
				return null;
			}

			MD5 md5Hash = MD5.Create();
			// ASCII encoding turns each character outside ASCII into a question mark byte before
			// hashing.
			byte[] data = Encoding.ASCII.GetBytes( input );
			byte[] hashBuilder = md5Hash.ComputeHash(data);

			StringBuilder sBuilder = new StringBuilder();

			for (int i = 0; i < hashBuilder.Length; i++) {
				// Each of the 16 digest bytes becomes two lowercase hex digits, e.g. byte 10 gives
				// 0a, for 32 characters in all.
				sBuilder.Append(hashBuilder[i].ToString("x2"));
			}
			return sBuilder.ToString();
		}
	}
}
