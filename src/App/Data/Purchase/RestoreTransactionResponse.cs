/*
 * Store-completed transactions that RetryConsumeTransactions consumes; the list starts empty, not
 * null.
 */
using System.Collections.Generic;

namespace App.Data.Purchase
{
	public class RestoreTransactionResponse
	{
		public List<Transaction> transactions = new List<Transaction>();
	}
}
