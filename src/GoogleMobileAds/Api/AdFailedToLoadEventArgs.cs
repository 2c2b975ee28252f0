/*
 * Event data for a failed ad load, carrying its message.
 */
using System;

namespace GoogleMobileAds.Api {
	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message{get;set;}
	 }
}
