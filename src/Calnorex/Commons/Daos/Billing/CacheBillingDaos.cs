/*
 * Keeps payment transactions in a list and the running promotion in one field, both in memory, and
 * lets ClearCache empty each of them; nothing is written anywhere else.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Billing;

namespace Calnorex.Commons.Daos.Billing
{
    /// <summary>
    /// The player's payment transactions, kept in memory.
    /// </summary>
    public class CachePaymentTransactionDao : IPaymentTransactionDao, ICacheControl
    {
        private readonly List<PaymentTransaction> transactions = new List<PaymentTransaction>();

        public PaymentTransaction Find(string orderId, string productCode, PaymentMethod paymentMethod)
        {
            // Returns the first transaction matching all three of order, product and payment
            // method, or null when none does.
            return transactions.Find(t => t.OrderId == orderId && t.ProductCode == productCode && t.PaymentMethod == paymentMethod);
        }

        public void Insert(PaymentTransaction transaction)
        {
            // Ids come from the list's size, so after two inserts the third gets Id 3; after
            // ClearCache numbering starts again at 1.
            transaction.Id = transactions.Count + 1;
            transactions.Add(transaction);
        }

        /// <summary>
        /// The transaction is the one kept, changed in place.
        /// </summary>
        public void Update(PaymentTransaction transaction)
        {
        }

        public void ClearCache()
        {
            transactions.Clear();
        }
    }

    /// <summary>
    /// The promotion running, kept in memory.
    /// </summary>
    public class CachePromotionDao : IPromotionDao, ICacheControl
    {
        private Promotion promotion;

        public Promotion Get()
        {
            return promotion;
        }

        public void Set(Promotion promotion)
        {
            this.promotion = promotion;
        }

        public void ClearCache()
        {
            promotion = null;
        }
    }
}
