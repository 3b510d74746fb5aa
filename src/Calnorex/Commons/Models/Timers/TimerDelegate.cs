/*
 * Timer callback receiving the sending timer and whether it was paused.
 */
namespace Calnorex.Commons.Models.Timers
{
    public delegate void TimerDelegate (Timer sender, bool wasPaused);
}
