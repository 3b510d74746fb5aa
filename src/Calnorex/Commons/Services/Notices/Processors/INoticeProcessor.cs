/*
 * Handles reading one Notice, given whether it was accepted.
 */
using Calnorex.Commons.Models.Notices;

namespace Calnorex.Commons.Services.Notices.Processors
{
	public interface INoticeProcessor
	{
		void Read (Notice notice, bool accepted);
	}
}
