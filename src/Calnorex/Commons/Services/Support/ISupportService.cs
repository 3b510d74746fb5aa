/*
 * Submits a SupportTicket and reports the outcome later through an AsyncResult<bool>.
 */
using Calnorex.Commons.Models.Support;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Support
{
	public interface ISupportService
	{
		AsyncResult<bool> Submit(SupportTicket ticket);
	}
}
