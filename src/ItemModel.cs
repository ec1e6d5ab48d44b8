/*
 * Item with a stored stock count. Init runs once and loads the value stored under "ItemsStock",
 * passing the current value (3 unless changed) as the default. It assigns through the setter, so
 * the loaded value and every later change go to SavePropertie.
 */
using UnityEngine;
using System;

[Serializable]
public class ItemModel : BaseItemModel {
    private int itemsStock = 3;
    public int ItemsStock {
        get { return itemsStock; }
        set {
            itemsStock = value;
            this.SavePropertie("ItemsStock", itemsStock);
        }
    }

    private string description = string.Empty;
    public string Description {
        get { return description; }
        set { this.description = value; }
    }

    // Main Operations

    public override ItemTypes Type { get { return ItemTypes.Item; } }

    public override void Init() {
        if (isInited) { return; }
        isInited = true;
        this.ItemsStock = this.LoadPropertie<int>("ItemsStock", itemsStock);
    }

    /// <summary>
    /// Spends one unit only while stock is positive. At zero it returns false and saves nothing.
    /// </summary>
    public bool Use() {
        if (ItemsStock > 0) {
            ItemsStock--;
            return true;
        } else {
            return false;
        }
    }
}
