using UnityEngine;
using System;

namespace VservAdiOS
{
		[System.Serializable]
		public class VservAdUser 
		{
				public VservUserGender gender;
				/// <summary>
				/// DOB and age are plain strings; no format is checked here.
				/// </summary>
				public string DOB;
				public string age;
				public string city;
				public string country;
				public string email;
				public VservAdUser(){

				}
		}

		[Serializable]
		public class VservAdProperties
		{
				
				/// <summary>
				/// The background color, applicable only in case of interstial.
				/// </summary>
				public Color BackgroundColor;
				
				/// <summary>
				/// The close button position, only applicable incase of interstitial.
				/// </summary>
				public VservAdCloseButtonPlacement CloseButtonPosition;
				
				/// <summary>
				/// The frame color, only applicable in case of interstitial.
				/// </summary>
				public Color FrameColor;
				
				/// <summary>
				/// Vserv ad transparence: The value between 0 as transparent and 1 as opaque
				/// </summary>
				[Range(0,1)]
				public float Transparence;

				/// <summary>
				/// Private so callers must supply all four values.
				/// </summary>
				private VservAdProperties()
				{
						
				}

				public VservAdProperties(Color inBackGroundColor, VservAdCloseButtonPlacement inCloseButtonPosition, Color inFrameColor, float inTransparence)
				{
						BackgroundColor = inBackGroundColor;
						CloseButtonPosition = inCloseButtonPosition;
						FrameColor = inFrameColor;
						// Not clamped here; the Range attribute only limits the inspector slider.
						Transparence = inTransparence;
				}
				/// <summary>
				/// Alpha is dropped: Color32(255,128,0,any) gives "FF8000", two uppercase hex
				/// digits per channel.
				/// </summary>
				public static string ColorToHex(Color32 color)	
				{	//Converting Color object into hex codes
						return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
				}
		}
}
