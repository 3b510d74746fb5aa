using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Daos.Notices;
using Calnorex.Commons.Models.Notices;
using Calnorex.Commons.Services.Notices.Processors;

namespace Calnorex.Commons.Services.Notices
{
	/// <summary>
	/// Keeps the notices the server sent; reading one marks it processed (and accepted when the
	/// player claimed it) and hands it to the processor of its type, if there is one.
	/// </summary>
	public class NoticeService : INoticeService
	{
		protected INoticeDao NoticeDao { get; set; }

		/// <summary>
		/// The processors of the notices, by notice type.
		/// </summary>
		public IDictionary<int, INoticeProcessor> Processors { get; set; }

		public Notice GetNotice (long id)
		{
			return NoticeDao.Get (id);
		}

		public IEnumerable<Notice> FindNotices (int type)
		{
			return NoticeDao.GetAll ().Where (notice => notice.Type == type).ToList ();
		}

		/// <summary>
		/// Throws ArgumentException for an unknown notice.
		/// </summary>
		public void ReadNotice (long id, bool accepted)
		{
			Notice notice = NoticeDao.Get (id);
			if (notice == null) {
				throw new ArgumentException ("Unknown notice " + id);
			}
			notice.Flags.Set (NoticeFlag.Processed);
			if (accepted) {
				notice.Flags.Set (NoticeFlag.Accepted);
			}
			INoticeProcessor processor;
			if (Processors != null && Processors.TryGetValue (notice.Type, out processor)) {
				processor.Read (notice, accepted);
			}
			NoticeDao.Update (notice);
		}

		/// <summary>
		/// A notice already kept is replaced by the server's.
		/// </summary>
		public void SaveNotices (IEnumerable<Notice> notices)
		{
			foreach (Notice notice in notices) {
				NoticeDao.Update (notice);
			}
		}
	}
}
