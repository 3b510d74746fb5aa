/*
 * Handles a server notice flag by fetching notices and marking as read each game-feature bonus
 * notice not yet flagged as processed. The handler's result reports only whether the fetch
 * succeeded, and each read request is sent without waiting for its answer.
 */
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Models.Flags;
using Calnorex.Commons.Models.Notices;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Game.Services.Commands;

namespace Calnorex.Game.Services.Backend.Handlers
{
    public class NoticeFlagHandler : FlagHandler
    {
        #region Properties

        private IGameCommandService CommandService { get; set; }

        #endregion

        #region Protected methods


        protected override AsyncResult<bool> Execute()
        {
            // Returns an unfinished result, which Callback completes with the fetch's success
            // flag.
            var result = new AsyncResult<bool>();
            CommandService.GetNotices(r => Callback(r, result));
            return result;
        }

        private void Callback(OperationResult operationResult, AsyncResult<bool> asyncResult)
        {
            asyncResult.FillData(operationResult.Success);
            if (operationResult.Success)
            {
                // A missing "notices" list counts as no notices.
                var notices = operationResult.Get<System.Collections.Generic.List<Notice>>("notices");
                if (notices != null)
                {
                    foreach (Notice notice in notices)
                    {
                        // Notices of any other type, or bonus notices already flagged as
                        // processed, are left alone.
                        if (notice.Type == NoticeType.GameFeatureBonus && !notice.Flags.IsSet(NoticeFlag.Processed))
                        {
                            // processed only bonus notices and ignore other kind of bonus
                            CommandService.ReadNotice(notice.Id, false);
                            // ignore callback, at worst they will be reread on next reload
                        }
                    }
                }
            }
        }
        #endregion

    }
}
