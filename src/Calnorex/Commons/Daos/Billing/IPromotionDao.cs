/*
 * Reads and replaces one promotion; the type is fully qualified in both signatures.
 */
#region

using Calnorex.Commons.Models.Billing;

#endregion

namespace Calnorex.Commons.Daos.Billing
{
    public interface IPromotionDao
    {
        Calnorex.Commons.Models.Billing.Promotion Get();

        void Set(Calnorex.Commons.Models.Billing.Promotion promotion);
    }
}
