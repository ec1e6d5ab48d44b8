using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The shop's guns, turrets and items from Resources/Data/Items.xml, with what is bought, levelled
/// and equipped (kept in PlayerPrefs). One gun is equipped per gun type and one turret; the
/// equipped IDs are saved under "Items.Equiped.&lt;type&gt;". Arrays handed out are the same model
/// instances on every call. Reset() drops the loaded state so the next Instance reads it again.
/// </summary>
public class ItemsDataBase
{
	/// <summary>
	/// The layout of Items.xml.
	/// </summary>
	[XmlRoot("ItemsData")]
	public class ItemsData
	{
		[XmlElement("Gun")]
		public List<GunModel> Guns = new List<GunModel>();
		[XmlElement("Tullet")]
		public List<TulletModel> Tullets = new List<TulletModel>();
		[XmlElement("Item")]
		public List<ItemModel> Items = new List<ItemModel>();
	}

	public const string DataPath = "Data/Items";
	public const int GunTypesCount = 3;

	static ItemsDataBase instance;

	public static ItemsDataBase Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ItemsDataBase();
			}
			return instance;
		}
	}

	public static void Reset()
	{
		instance = null;
	}

	readonly GunModel[][] gunsByType = new GunModel[GunTypesCount][];
	readonly TulletModel[] tullets;
	readonly ItemModel[] items;
	readonly GunModel[] equipedGuns = new GunModel[GunTypesCount];
	TulletModel equipedTullet;

	ItemsDataBase()
	{
		ItemsData data = Load();
		foreach (var gun in data.Guns) { gun.Init(); }
		foreach (var tullet in data.Tullets) { tullet.Init(); }
		foreach (var item in data.Items) { item.Init(); }
		for (int i = 0; i < GunTypesCount; i++)
		{
			gunsByType[i] = data.Guns.FindAll(g => (int)g.Type == i).ToArray();
			equipedGuns[i] = FindEquiped(gunsByType[i], "Equiped." + (ItemTypes)i);
		}
		tullets = data.Tullets.ToArray();
		items = data.Items.ToArray();
		equipedTullet = FindEquiped(tullets, "Equiped." + ItemTypes.Tullet);
	}

	static ItemsData Load()
	{
		var asset = Resources.Load(DataPath, typeof(TextAsset)) as TextAsset;
		if (asset != null && !string.IsNullOrEmpty(asset.text))
		{
			try
			{
				using (var reader = new StringReader(asset.text))
				{
					return (ItemsData)new XmlSerializer(typeof(ItemsData)).Deserialize(reader);
				}
			}
			catch (Exception e)
			{
				Debug.LogError("ItemsDataBase: can't read " + DataPath + ": " + e.Message);
			}
		}
		else
		{
			Debug.LogError("ItemsDataBase: no data at " + DataPath);
		}
		return new ItemsData();
	}

	/// <summary>
	/// The saved equipped one, else the first default one.
	/// </summary>
	static T FindEquiped<T>(T[] models, string key) where T : BaseItemModel
	{
		string id = xDataPrefs.Get<string>("Items", key, null);
		T found = Array.Find(models, m => m.ID == id);
		return found ?? Array.Find(models, m => m.Default);
	}

	public GunModel[] GetAllGunsByType(ItemTypes type)
	{
		int i = (int)type;
		return i >= 0 && i < GunTypesCount ? gunsByType[i] : new GunModel[0];
	}

	public TulletModel[] GetAllTullets()
	{
		return tullets;
	}

	public ItemModel[] GetAllItems()
	{
		return items;
	}

	public ItemModel GetItem(string id)
	{
		return Array.Find(items, m => m.ID == id);
	}

	/// <summary>
	/// A copy of the equipped guns, indexed by gun type (a slot is null when nothing is equipped).
	/// </summary>
	public GunModel[] GetEquipedGuns()
	{
		return (GunModel[])equipedGuns.Clone();
	}

	public TulletModel GetEquipedTullet()
	{
		return equipedTullet;
	}

	/// <summary>
	/// Equips a gun in its type's slot or a turret, and saves it. Null and items are ignored.
	/// Whether it is bought is the caller's matter (the trial gun is equipped unbought).
	/// </summary>
	public void Equip(BaseItemModel model)
	{
		if (model == null)
		{
			return;
		}
		var gun = model as GunModel;
		var tullet = model as TulletModel;
		if (gun != null && (int)gun.Type < GunTypesCount)
		{
			equipedGuns[(int)gun.Type] = gun;
		}
		else if (tullet != null)
		{
			equipedTullet = tullet;
		}
		else
		{
			return;
		}
		xDataPrefs.Set("Items", "Equiped." + model.Type, model.ID);
	}

	public bool IsEquiped(BaseItemModel model)
	{
		if (model == null)
		{
			return false;
		}
		int i = (int)model.Type;
		if (i < GunTypesCount)
		{
			return equipedGuns[i] == model;
		}
		return model.Type == ItemTypes.Tullet && equipedTullet == model;
	}
}
