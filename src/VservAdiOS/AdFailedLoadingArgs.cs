/*
 * Event data whose settable Message holds text about a failed load.
 */
using System;

namespace VservAdiOS{
		
		public class AdFailedLoadingArgs : EventArgs {
				public AdFailedLoadingArgs() : base()
				{ }
				public String Message {get; set;}
		}
}
