/*
 * Per-user string values by key, alongside typed get and set pairs for the nickname, daily bonus
 * grid and tournaments info.
 */
using Calnorex.Game.Models.DailyBonuses;
using Calnorex.Game.Models.Tournaments;

namespace Calnorex.Game.Services.Users
{
    public interface IUserInfoService
    {
        string GetValue(string key);

        void SetValue(string key, string value);

        string GetNickname();

        void SetNickname(string nickname);

        DailyBonusGrid GetDailyBonusGrid();

        void SetDailyBonusGrid(DailyBonusGrid grid);

        TournamentsInfo GetTournamentsInfo();

        void SetTournamentsInfo(TournamentsInfo info);
    }
}
