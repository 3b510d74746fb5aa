/*
 * Declares success callbacks, with or without a result dictionary, and an error callback taking an
 * AmazonException.
 */
using System;

namespace com.amazon.device.iap.cpt
{
	public interface IDelegator {
		void ExecuteSuccess ();

		void ExecuteSuccess (System.Collections.Generic.Dictionary<string, System.Object> objDict);

		void ExecuteError (AmazonException e);
	}
}
