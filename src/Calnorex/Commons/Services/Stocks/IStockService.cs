/*
 * Stock counts per int item code, with add, remove, consume, buy-then-stock, buy-then-consume and
 * sell operations. CanAddToStock lets a caller test a quantity first, and StockItems has an
 * ignoreLimit overload. Storage capacity is queried by storage name as full, used and free
 * amounts. Consume and buy calls come with and without an IOperationContext.
 */
using Calnorex.Commons.Contexts;

namespace Calnorex.Commons.Services.Stocks
{
	public interface IStockService
	{
		int GetQuantity (int code);

		void StockItems (int code, int quantity);

		void StockItems (int code, int quantity, bool ignoreLimit);

		void RemoveItems (int code, int quantity);

		void ConsumeItems (int code, int quantity);

		void ConsumeItems (int code, int quantity, IOperationContext context);

		void BuyAndStockItems (int code, string buyMethod, int quantity);

		void BuyAndStockItems (int code, string buyMethod, int quantity, IOperationContext context);


		void BuyAndConsumeItems (int code, string buyMethod, int quantity);

		void BuyAndConsumeItems (int code, string buyMethod, int quantity, IOperationContext context);

		void SellItems (int code, int quantity);

		bool CanAddToStock (int code, int quantity);
		
		int GetStorageFullCapacity (string storageName);
		
		int GetStorageUsedCapacity (string storageName);
		
		int GetStorageFreeCapacity (string storageName);
	}
}
