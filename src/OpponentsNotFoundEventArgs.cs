/*
 * Event named OPPONENTS_NOT_FOUND that carries a single HasError flag, set once by the
 * constructor.
 */
using Calnorex.Commons.Events;

public class OpponentsNotFoundEventArgs : BasicEventArgs
{
    public OpponentsNotFoundEventArgs(bool hasError)
    {
        HasError = hasError;
    }

    public override string Name { get { return "OPPONENTS_NOT_FOUND"; } }
    public bool HasError { get; private set; }
}
