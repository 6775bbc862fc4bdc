using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具组表。A row lists the items of a section: item id (ItemData) and position from the section's
/// start, x being the lane (-2 left, 0 center, 2 right).
/// </summary>
public class ItemGroupData : ConfigTable<ItemGroupData, ItemGroupData.Row>
{
    public class Row : ConfigRow
    {
        public List<Item> items;
    }

    public class Item
    {
        public int id;
        public float x;
        public float y;
        public float z;
    }

    /// <summary>
    /// A new list on every call, the prefab names taken from ItemData.
    /// </summary>
    public List<ItemContentStru> GetItemList(int id)
    {
        List<ItemContentStru> list = new List<ItemContentStru>();
        List<Item> items = Row(id).items;
        for (int i = 0; i < items.Count; i++)
        {
            ItemContentStru stru = new ItemContentStru();
            stru.itemId = items[i].id.ToString();
            stru.prefabName = SingletonBase<ItemData>.Instance.GetPrefabName(items[i].id);
            stru.position = new Vector3(items[i].x, items[i].y, items[i].z);
            stru.eulerAngles = Vector3.zero;
            stru.scale = Vector3.one;
            list.Add(stru);
        }
        return list;
    }
}
