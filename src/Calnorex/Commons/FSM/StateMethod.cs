/*
 * Parameterless void delegate used as a state method in the state machine namespace.
 */
namespace Calnorex.Commons.FSM
{
    public delegate void StateMethod();
}
