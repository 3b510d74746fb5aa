/*
 * Notices keyed by long id: fetch one, find them by int type, save a batch, and read one with a
 * flag for whether it was accepted.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Notices;

namespace Calnorex.Commons.Services.Notices
{
	public interface INoticeService
	{
		Notice GetNotice (long id);

		IEnumerable<Notice> FindNotices (int type);

		void ReadNotice (long id, bool accepted);

		void SaveNotices (IEnumerable<Notice> notices);
	}
}
