/*
 * Records one purchase request for a product, given either as a loaded Product or as an id, with a
 * quantity and an optional planeswalker id. The state is Pending at construction, becomes Active
 * through SetIsActive, and becomes Completed through SetCompleted. SetCompleted also stores the
 * service status, which decides success and carries the payload.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using System;

[Serializable]
public class ProductTransaction
{
	public enum State
	{
		Pending,
		Active,
		Completed
	}

	private readonly string _id;
	private readonly Product _product;
	private readonly string _productId;
	private readonly int _quantity;
	private readonly string _planeswalkerId;
	private State _state;
	private ServiceRequestStatus _serviceRequestStatus;
	public IServiceRequestStatus ServiceRequestStatus => _serviceRequestStatus;
	public string Id => _id;

	public string ProductId
	{
		// Prefers the loaded Product's id. A transaction made from an id alone has no Product and
		// reports the id it was given.
		get
		{
			if (_product != null)
			{
				return _product.Id;
			}
			return _productId;
		}
	}

	public Product Product => _product;

	public int Quantity => _quantity;

	public string PlaneswalkerId => _planeswalkerId;

	public ProductTransaction(string id, string productId, int quantity = 1, string planeswalkerId = "")
	{
		_id = id;
		_productId = productId;
		_quantity = quantity;
		_planeswalkerId = planeswalkerId;
		_state = State.Pending;
	}

	public ProductTransaction(string id, Product product, int quantity = 1, string planeswalkerId = "")
	{
		_id = id;
		_product = product;
		_quantity = quantity;
		_planeswalkerId = planeswalkerId;
		_state = State.Pending;
	}

	public void SetIsActive()
	{
		_state = State.Active;
	}

	public void SetCompleted(ServiceRequestStatus serviceRequestStatus)
	{
		_state = State.Completed;
		_serviceRequestStatus = serviceRequestStatus;
	}

	public bool IsPending()
	{
		return _state == State.Pending;
	}

	public bool IsCompleted()
	{
		return _state == State.Completed;
	}

	public bool IsSuccessful()
	{
		// False until SetCompleted has stored a status, then true only for a Success state.
		return _serviceRequestStatus != null && _serviceRequestStatus.State == ServiceRequestStatusState.Success;
	}

	public T GetPayload<T>() where T : class
	{
		// The payload is cast with as, so a payload of another type comes back as null.
		return _serviceRequestStatus.Payload as T;
	}
}
