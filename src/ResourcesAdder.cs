using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stock of every resource and, for those that have one, its maximum. A maximum of 0 means
/// none, as InterfaceHandler.SetResourcesAmount then shows the count without "/max" (coins never
/// get one). AddResources keeps a gain within the maximum; AddExtraResources may go beyond it.
/// Every change is shown on the resource counters.
/// </summary>
public class ResourcesAdder : SerializedSingleton<ResourcesAdder>
{
	private void Start()
	{
		foreach (ResourcesType type in Enum.GetValues(typeof(ResourcesType)))
		{
			this.UpdateCounter(type);
		}
	}

	public int ResourceCount(ResourcesType _type)
	{
		int amount = 0;
		this.resources.TryGetValue(_type, out amount);
		return amount;
	}

	public int ResourceMaxCount(ResourcesType _type)
	{
		int amount = 0;
		this.maxResources.TryGetValue(_type, out amount);
		return amount;
	}

	/// <summary>
	/// A negative amount takes resources away. A gain stops at the maximum, but never lowers a
	/// stock that extra resources have already taken above it. Gameplay code passes true as the
	/// third argument and dialogue and quest rewards leave it out; no caller depends on it, so it
	/// changes nothing.
	/// </summary>
	public void AddResources(ResourcesType _type, int _amount, bool _unused = false)
	{
		int amount = this.ResourceCount(_type) + _amount;
		int maxAmount = this.ResourceMaxCount(_type);
		if (_amount > 0 && maxAmount > 0 && amount > maxAmount)
		{
			amount = Mathf.Max(maxAmount, this.ResourceCount(_type));
		}
		this.resources[_type] = amount;
		this.UpdateCounter(_type);
		// Food is kept on the kitchen shelves (crates in the SHELF state), where the workers take it
		// to cook: a gain fills them in turn, each up to what it holds.
		if (_type == ResourcesType.FOOD)
		{
			foreach (GameObject crate in GameObject.FindGameObjectsWithTag("crate"))
			{
				FurnitureScript shelf = crate.GetComponent<FurnitureScript>();
				int put = Mathf.Min(_amount, shelf.maxCapacity - shelf.capacity);
				if (shelf.state == FurnitureTypes.SHELF && put > 0)
				{
					shelf.capacity += put;
					_amount -= put;
					shelf.SetSprite();
				}
			}
		}
	}

	/// <summary>
	/// A gift that is added in full, even beyond the maximum.
	/// </summary>
	public void AddExtraResources(ResourcesType _type, int _amount)
	{
		this.resources[_type] = this.ResourceCount(_type) + _amount;
		this.UpdateCounter(_type);
	}

	public void AddMaxAmount(ResourcesType _type, int _amount)
	{
		this.maxResources[_type] = this.ResourceMaxCount(_type) + _amount;
		this.UpdateCounter(_type);
	}

	/// <summary>
	/// The stock is left as it is, even when it is above the new maximum.
	/// </summary>
	public void SetMaxAmount(ResourcesType _type, int _amount)
	{
		this.maxResources[_type] = _amount;
		this.UpdateCounter(_type);
	}

	private void UpdateCounter(ResourcesType _type)
	{
		SerializedSingleton<InterfaceHandler>.Instance.SetResourcesAmount(_type, this.ResourceCount(_type), this.ResourceMaxCount(_type));
	}

	[SerializeField]
	private Dictionary<ResourcesType, int> resources = new Dictionary<ResourcesType, int>();

	[SerializeField]
	private Dictionary<ResourcesType, int> maxResources = new Dictionary<ResourcesType, int>();
}
