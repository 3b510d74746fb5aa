/*
 * Stores payment transactions, found by the combination of order id, product code and payment
 * method, with separate insert and update.
 */
#region

using Calnorex.Commons.Models.Billing;

#endregion

namespace Calnorex.Commons.Daos.Billing
{
    public interface IPaymentTransactionDao
    {
        PaymentTransaction Find(string orderId, string productCode, PaymentMethod paymentMethod);

        void Insert(PaymentTransaction transaction);

        void Update(PaymentTransaction transaction);
    }
}
