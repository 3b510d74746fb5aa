/*
 * Play session handling: StartSession and ResumeSession each take an operation context, and
 * GetComeBackImpulses yields ComeBackImpulse entries.
 */
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Game.Models.Activities;

namespace Calnorex.Game.Services.Activities
{
    public interface IActivityService
    {
        void StartSession(IOperationContext context);

        void ResumeSession(IOperationContext context);

        IEnumerable<ComeBackImpulse> GetComeBackImpulses();
    }
}
