/*
 * Exposes ChangeLocale and a Changed event for subscribers to locale switches.
 */
using System;

namespace Calnorex.Commons.Services.Locale
{
	public interface ILocalizationService
	{
		event EventHandler<EventArgs> Changed;
	
		void ChangeLocale (string locale);

	}
}
