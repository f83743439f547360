/*
 * Keeps the player's owned materials in one list, found by Id, and persists it as JSON. Each add
 * path merges into an existing entry with the same Id or appends a new one, and announces the
 * received portion through OnReceiveMaterial. It then re-sorts the list by MatType, saves, and
 * dispatches OnMaterialChange. The DecreaseAmount overloads share one private helper and save
 * afterwards. RemoveItem, the Sort methods and ClearEmptyMaterial change only the in-memory list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydelio.Common;
using UnityEngine;

public class OwnedMaterialData
{
	public List<MaterialInfor> items = new List<MaterialInfor>();

	/// <summary>
	/// Adds exactly one unit to an existing entry, whatever item.Count holds. A new item is stored
	/// as the passed instance itself.
	/// </summary>
	public void AddItem(MaterialInfor item)
	{
		MaterialInfor materialInfor = this.items.Find((MaterialInfor i) => i.Id == item.Id);
		if (materialInfor != null)
		{
			materialInfor.Count++;
			EventDispatcher.Dispatch(EventKey.OnReceiveMaterial, materialInfor.CloneWithCount(1), false);
		}
		else
		{
			this.items.Add(item);
			EventDispatcher.Dispatch(EventKey.OnReceiveMaterial, item, false);
		}
		this.SortByType();
		this.Save();
		EventDispatcher.Dispatch(EventKey.OnMaterialChange, null);
	}

	/// <summary>
	/// A new entry is stored as a CloneWithCount(amount) copy, so the caller's item is not kept in
	/// the list.
	/// </summary>
	public void AddItem(MaterialInfor item, int amount, SMScene scene = SMScene.None)
	{
		MaterialInfor materialInfor = this.items.Find((MaterialInfor i) => i.Id == item.Id);
		if (materialInfor != null)
		{
			materialInfor.Count += amount;
			EventDispatcher.Dispatch(EventKey.OnReceiveMaterial, materialInfor.CloneWithCount(amount), false);
		}
		else
		{
			MaterialInfor materialInfor2 = item.CloneWithCount(amount);
			this.items.Add(materialInfor2);
			EventDispatcher.Dispatch(EventKey.OnReceiveMaterial, materialInfor2, false);
		}
		this.SortByType();
		this.Save();
		EventDispatcher.Dispatch(EventKey.OnMaterialChange, null, false);
		Tracking.LogMaterial(item.Id, amount, scene);
	}

	/// <summary>
	/// When the Id is not owned yet, the template comes from MaterialBaseData. If that lookup
	/// returns null, nothing is added, but the save, OnMaterialChange and tracking still run.
	/// </summary>
	public void AddItem(string id, int count, SMScene scene = SMScene.None)
	{
		MaterialInfor materialInfor = this.items.Find((MaterialInfor i) => i.Id == id);
		if (materialInfor != null)
		{
			materialInfor.Count += count;
			EventDispatcher.Dispatch(EventKey.OnReceiveMaterial, materialInfor.CloneWithCount(count), false);
		}
		else
		{
			Utilities.Log(id + " is not exist");
			MaterialInfor item = DataManager.instance.MaterialBaseData.GetItem(id);
			if (item != null)
			{
				MaterialInfor materialInfor2 = item.CloneWithCount(count);
				this.items.Add(materialInfor2);
				EventDispatcher.Dispatch(EventKey.OnReceiveMaterial, materialInfor2, false);
			}
		}
		this.SortByType();
		this.Save();
		EventDispatcher.Dispatch(EventKey.OnMaterialChange, null, false);
		Tracking.LogMaterial(id, count, scene);
	}

	/// <summary>
	/// Each entry is merged by Id or stored as is, with the receive event and tracking sent per
	/// entry. Sorting, saving and OnMaterialChange happen once at the end. A null or empty list
	/// returns without saving.
	/// </summary>
	public void AddItems(List<MaterialInfor> list, SMScene scene = SMScene.None)
	{
		if (list == null || list.Count == 0)
		{
			return;
		}
		foreach (MaterialInfor item in list)
		{
			MaterialInfor materialInfor = this.items.Find((MaterialInfor i) => i.Id == item.Id);
			if (materialInfor != null)
			{
				materialInfor.Count += item.Count;
			}
			else
			{
				this.items.Add(item);
			}
			EventDispatcher.Dispatch(EventKey.OnReceiveMaterial, item, false);
			Tracking.LogMaterial(item.Id, item.count, scene);
		}
		this.SortByType();
		this.Save();
		EventDispatcher.Dispatch(EventKey.OnMaterialChange, null, false);
	}

	/// <summary>
	/// Removes this exact instance and logs its count as negative, with no save or events.
	/// </summary>
	public void RemoveItem(MaterialInfor item, SMScene scene = SMScene.None)
	{
		this.items.Remove(item);
		Tracking.LogMaterial(item.Id, -item.count, scene);
	}

	public MaterialInfor GetItem(string id)
	{
		return this.items.Find((MaterialInfor i) => i.Id == id);
	}

	public List<MaterialInfor> GetItems(string id)
	{
		return this.items.FindAll((MaterialInfor i) => i.Id == id);
	}

	public int GetNoOfItem(string id)
	{
		MaterialInfor materialInfor = this.items.Find((MaterialInfor i) => i.Id == id);
		return (materialInfor != null) ? materialInfor.Count : 0;
	}

	public void ClearEmptyMaterial()
	{
		this.items.RemoveAll((MaterialInfor m) => m.Count == 0);
	}

	public void SortById()
	{
		this.items.Sort((MaterialInfor first, MaterialInfor second) => string.CompareOrdinal(first.Id, second.Id));
	}

	/// <summary>
	/// OrderBy is stable, so items of the same MatType keep their relative order. The field is
	/// replaced by a new list rather than sorted in place.
	/// </summary>
	public void SortByType()
	{
		this.items = (from x in this.items
		orderby x.MatType
		select x).ToList();
	}

	public void SortByName()
	{
		this.items.Sort((MaterialInfor first, MaterialInfor second) => string.CompareOrdinal(first.Name, second.Name));
	}

	/// <summary>
	/// Deducts only when the entry exists and holds at least amount. For example, owning 5 and
	/// deducting 5 removes the entry, while owning 3 and deducting 5 only logs. Saving is left to
	/// the callers.
	/// </summary>
	private void decreaseAmountById(string id, int amount, SMScene scene = SMScene.None)
	{
		MaterialInfor materialInfor = this.items.Find((MaterialInfor m) => m.Id == id);
		if (materialInfor != null && materialInfor.Count >= amount)
		{
			materialInfor.Count -= amount;
			if (materialInfor.Count == 0)
			{
				this.items.Remove(materialInfor);
			}
			EventDispatcher.Dispatch(EventKey.OnMaterialChange, null, false);
			Tracking.LogMaterial(id, -amount, scene);
		}
		else
		{
			Utilities.Log("Cannot find " + id + " or amount > then");
		}
	}

	public void DecreaseAmount(string id, int amount, SMScene scene = SMScene.None)
	{
		this.decreaseAmountById(id, amount, scene);
		this.Save();
	}

	/// <summary>
	/// The three slots are deducted independently, so a slot the player cannot cover is skipped
	/// while the others are still taken.
	/// </summary>
	public void DecreaseAmount(WeaponInfor weapon, int level = 0, SMScene scene = SMScene.None)
	{
		MaterialCraftInfo materialNeed = weapon.GetMaterialNeed(level);
		if (materialNeed.FirstMatId != string.Empty)
		{
			this.decreaseAmountById(materialNeed.FirstMatId, materialNeed.FirstMatQuantity, scene);
		}
		if (materialNeed.SecondMatId != string.Empty)
		{
			this.decreaseAmountById(materialNeed.SecondMatId, materialNeed.SecondMatQuantity, scene);
		}
		if (materialNeed.ThirdMatId != string.Empty)
		{
			this.decreaseAmountById(materialNeed.ThirdMatId, materialNeed.ThirdMatQuantity, scene);
		}
		this.Save();
	}

	public void DecreaseAmount(MaterialInfor info, int amount, SMScene scene = SMScene.None)
	{
		this.decreaseAmountById(info.Id, amount, scene);
		this.Save();
	}

	/// <summary>
	/// Writes the same JSON both to PrefData.OwnedMaterials and to a local user-data file.
	/// </summary>
	public void Save()
	{
		PrefData.OwnedMaterials = JsonUtility.ToJson(this);
		Utilities.SaveUserDataToLocal(JsonUtility.ToJson(this), "UserData", "Inventory");
	}

	public void ResetToDefault()
	{
		this.items.Clear();
		this.items = new List<MaterialInfor>();
		this.Save();
	}
}
