#region

using Calnorex.Commons.Matchers.Operators;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// Met when the player's id (or network id) compares to the given one by the operator (lock
    /// "user").
    /// </summary>
    public class UserUnlockCondition : IUnlockCondition
    {
        public UserUnlockCondition(long? userId, long? vgnId, IRelationalOperator<long> relationalOperator)
        {
            UserId = userId;
            VgnId = vgnId;
            Operator = relationalOperator;
        }

        public string Name
        {
            get { return "user"; }
        }

        public long? UserId { get; private set; }

        public long? VgnId { get; private set; }

        public IRelationalOperator<long> Operator { get; private set; }
    }
}
