/*
 * Keeps the list of product transactions that callers create, process in order and poll by id.
 * CreateProductTransaction adds pending entries. GetNextPendingProductTransaction hands out the
 * first pending entry in list order and marks it active. The id-based queries report completion,
 * success and payload once SetCompleted has been called on a transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIDEREN.Data;
using UnityEngine;

[Serializable]
public class ProductTransactionRepo
{
	[SerializeField]
	private List<ProductTransaction> _transactions;

	public ProductTransactionRepo()
	{
	}

	public string CreateProductTransaction(string productId, int quantity = 1, string planeswalkerId = "")
	{
		// Each call gets a fresh GUID id, so transactions created from an id alone are never
		// merged with one another.
		string id = Guid.NewGuid().ToString();
		_transactions.Add(new ProductTransaction(id, productId, quantity, planeswalkerId));
		return id;
	}

	public string CreateProductTransaction(PRIDEREN.Model.Product product, int quantity = 1, string planeswalkerId = "")
	{
		string id = Guid.NewGuid().ToString();

		// Guarantee that we can only create a single planeswalker product transaction
		// per product on the instance of this ProductTransactionRepo.
		if (product.HasRewardType(RewardType.Planeswalker))
		{
			// For example, product p for profile u always maps to the id p%u, so repeated calls
			// find the same entry.
			id = product.Id + "%" + ApplicationContextProxy.UserProfile.ProfileId;
		}

		ProductTransaction transaction = GetProductTransaction(id);
		if (transaction != null)
		{
			// An entry that is pending or has already succeeded is kept, and its id is returned
			// unchanged. An active entry, or one completed without success, is replaced by a fresh
			// pending transaction under the same id.
			if (!transaction.IsPending() && !transaction.IsSuccessful())
			{
				_transactions.Remove(transaction);
				_transactions.Add(new ProductTransaction(id, product, quantity, planeswalkerId));
			}
		}
		else
		{
			_transactions.Add(new ProductTransaction(id, product, quantity, planeswalkerId));
		}
		return id;
	}

	public bool GetNextPendingProductTransaction(out ProductTransaction productTransaction)
	{
		productTransaction = _transactions.FirstOrDefault((ProductTransaction x) => x.IsPending());
		if (productTransaction != null)
		{
			// Marking it active stops this method and HasPendingProductTransation from returning
			// it again.
			productTransaction.SetIsActive();
			return true;
		}
		return false;
	}

	public bool HasPendingProductTransation()
	{
		for (int i = 0; i < _transactions.Count; i++)
		{
			if (_transactions[i].IsPending())
			{
				return true;
			}
		}
		return false;
	}

	public bool IsProductTransactionCompleted(string transactionId)
	{
		for (int i = 0; i < _transactions.Count; i++)
		{
			if (_transactions[i].Id == transactionId)
			{
				return _transactions[i].IsCompleted();
			}
		}
		// An id not in the list counts as completed, while IsProductTransactionSuccessful reports
		// false and the payload getter returns null for it.
		return true;
	}

	public bool IsProductTransactionSuccessful(string transactionId)
	{
		for (int i = 0; i < _transactions.Count; i++)
		{
			if (_transactions[i].Id == transactionId)
			{
				return _transactions[i].IsSuccessful();
			}
		}
		return false;
	}

	public T GetProductTransactionPayload<T>(string transactionId) where T : class
	{
		for (int i = 0; i < _transactions.Count; i++)
		{
			if (_transactions[i].Id == transactionId)
			{
				return _transactions[i].GetPayload<T>();
			}
		}
		return null;
	}

	public ProductTransaction GetProductTransaction(string transactionId)
	{
		for (int i = 0; i < _transactions.Count; i++)
		{
			if (_transactions[i].Id == transactionId)
			{
				return _transactions[i];
			}
		}
		return null;
	}
}
