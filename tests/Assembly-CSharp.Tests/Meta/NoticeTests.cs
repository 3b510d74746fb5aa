using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Backend.Commands.Impl;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Flags;
using Calnorex.Commons.Models.Notices;
using Calnorex.Commons.Services.Notices;
using Xunit;

namespace AssemblyCSharp.Tests.Meta
{
	/// <summary>
	/// The server's notices as the game keeps them and reads them.
	/// </summary>
	public class NoticeTests : CoreTest
	{
		private const string Definitions = @"<context>
  <object id='noticeDao' class='Calnorex.Commons.Daos.Notices.CacheNoticeDao'/>
  <object id='noticeService' class='Calnorex.Commons.Services.Notices.NoticeService'/>
  <object id='readNoticeCommand' class='Calnorex.Commons.Backend.Commands.Impl.ReadNoticeCommand' singleton='false'/>
</context>";

		/// <summary>
		/// The notices the server sends are kept by id and found by type; reading one marks it
		/// processed, and accepted when its rewards were claimed; an unknown notice cannot be
		/// read.
		/// </summary>
		[Fact]
		public void NoticesAreKeptByTypeAndReadOnce()
		{
			Context context = Load(Definitions);
			INoticeService notices = context.GetObject<INoticeService>("noticeService");
			notices.SaveNotices(new[] {
				new Notice(7, NoticeType.GameMarketingPopup, new BitmaskFlagSet(), new Dictionary<string, object> { { "rid_k", 3L } }),
				new Notice(8, NoticeType.TOWER_DEFENSE, new BitmaskFlagSet(), null)
			});
			Assert.Equal(new long[] { 7 }, notices.FindNotices(NoticeType.GameMarketingPopup).Select(notice => notice.Id));
			Assert.Equal(3, notices.GetNotice(7).Get<int>("rid_k"));

			ReadNoticeCommand read = context.GetObject<ReadNoticeCommand>("readNoticeCommand");
			read.Id = 7;
			read.ClaimRewards = true;
			Assert.True(read.Execute().Success);
			Assert.True(notices.GetNotice(7).Flags.IsSet(NoticeFlag.Processed, NoticeFlag.Accepted));
			Assert.False(notices.GetNotice(8).Flags.IsSet(NoticeFlag.Processed));

			read = context.GetObject<ReadNoticeCommand>("readNoticeCommand");
			read.Id = 9;
			Assert.Throws<System.ArgumentException>(() => read.Execute());
		}
	}
}
