/*
 * Checks GameI18n. Keys are looked up in the chosen language, and that choice carries over to a
 * new instance. Tokens are replaced from a dictionary or by other keys. DateTimeHelper formats
 * durations with the localized units. Server timestamps are converted to and from local DateTime
 * values as milliseconds since the Unix epoch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Utils;
using Calnorex.Game.Locale;
using Xunit;

namespace AssemblyCSharp.Tests.Profiles
{
	public class LocaleTests : EngineTest
	{
		/// <summary>
		/// Every instance goes through Init, which is what lets a new instance pick up the language
		/// chosen on an earlier one.
		/// </summary>
		private static GameI18n Started()
		{
			var i18n = new GameI18n();
			i18n.Init();
			return i18n;
		}

		[Fact]
		public void AKeyResolvesInTheChosenLanguageAndTheChoiceIsKept()
		{
			GameI18n i18n = Started();
			Assert.Equal("en", i18n.Language);
			Assert.Equal("Loading...", i18n.GetText("Text.Misc.Loading", I18n.DEFAULT_LIMIT));

			i18n.Language = "es";

			Assert.Equal("Cargando...", i18n.GetText("Text.Misc.Loading", I18n.DEFAULT_LIMIT));
			// A fresh instance after the change still reports Spanish, so setting Language stores
			// the choice.
			Assert.Equal("es", Started().Language);
			Assert.All(GameI18n.LANGS, lang => Assert.True(GameI18n.IsValidLang(lang)));
			// Each language has a text for every key, so none shows its key.
			Assert.All(GameI18n.LANGS, lang => Assert.Equal(GameI18n.LoadFromResources("en").Keys.OrderBy(key => key), GameI18n.LoadFromResources(lang).Keys.OrderBy(key => key)));
			Assert.False(GameI18n.IsValidLang("xx"));
		}

		[Fact]
		public void TokensTakeReplacementsAndOtherKeys()
		{
			GameI18n i18n = Started();
			var replace = new Dictionary<string, object> { { "value", 3 } };

			Assert.Equal("3h", i18n.GetText("Text.Time.Hours", replace));
			// {#key} is replaced by another key's text. Tokens can nest, so {what} is replaced
			// first and the result names the key Text.Misc.Tools.
			Assert.Equal("Immune / Tools", i18n.GetText("{#immune} / {#Text.Misc.{what}}", new Dictionary<string, object> { { "what", "Tools" } }));
			Assert.Equal("Downloading {Current} of {Total}", i18n.GetText("Text.Bundles.Downloading"));
			// A key that is not found returns the key itself.
			Assert.Equal("No.Such.Key", i18n["No.Such.Key"]);
			Assert.True(i18n.IsDynamicText("Text.Time.Hours"));
			Assert.False(i18n.IsDynamicText("Text.Misc.Loading"));
		}

		[Fact]
		public void TimesAreFormattedByTheirLargestUnits()
		{
			GameI18n i18n = Started();

			// 93784 seconds is 1 day, 2 hours, 3 minutes and 4 seconds, and only the two largest
			// units are shown. In the same way, 125.9 seconds drops its fraction and becomes 2m
			// 5s, and 3630 seconds shows only 1h.
			Assert.Equal("1d 2h", DateTimeHelper.Format(93784f, i18n));
			Assert.Equal("2m 5s", DateTimeHelper.Format(125.9f, i18n));
			Assert.Equal("1h", DateTimeHelper.Format(3630f, i18n));
			Assert.Equal("0s", DateTimeHelper.Format(-5f, i18n));
			// 7199 seconds is 1 hour 59 minutes 59 seconds. Rounding down gives 1h, not 2h.
			Assert.Equal("1h", DateTimeHelper.RoundFloorFormat(7199f, i18n));

			i18n.Language = "ja";
			Assert.Equal("1日 2時間", DateTimeHelper.Format(93784f, i18n));
		}

		[Fact]
		public void ServerTimestampsAreMillisecondsSinceTheEpoch()
		{
			var utc = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);

			// Milliseconds since the Unix epoch for a UTC midnight. The reverse conversion returns
			// a local-time value that converts back to the same instant.
			Assert.Equal(1577836800000L, DateTimeHelper.GetTimestamp(utc));
			Assert.Equal(utc, DateTimeHelper.GetDateTime(1577836800000L).ToUniversalTime());
			Assert.Equal(DateTimeKind.Local, DateTimeHelper.GetDateTime(0).Kind);
			// A round trip keeps the milliseconds.
			Assert.Equal(1577836800123L, DateTimeHelper.GetTimestamp(DateTimeHelper.GetDateTime(1577836800123L)));
		}
	}
}
