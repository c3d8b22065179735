// Stand-in for the app store's billing service. No store can be reached here: no price is known (null) and every
// purchase answers unpaid (cancelled). Only a test's own call sets AnswerPaidForTests, so the tests reach the grant code.
namespace Billing
{
	public static class Store
	{
		// Set only by tests: purchases then answer paid.
		public static bool AnswerPaidForTests;

		// The store's localized price of a product; none is known without a store.
		public static string GetPrice(string productId)
		{
			return null;
		}

		// true when the product was paid for, false when unpaid or cancelled.
		public static bool Purchase(string productId)
		{
			return AnswerPaidForTests;
		}
	}
}
