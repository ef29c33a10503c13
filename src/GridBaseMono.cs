/*
 * Holds an inspector-filled list of items and finds one by item id.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridBaseMono : MonoBehaviour
{
    public List<MyBaseItem> _list;
    /// <summary>
    /// Linear scan that returns the first non-null entry with a matching itemId, or null.
    /// </summary>
    public MyBaseItem GetBaseItemByItemId(int itemId)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            MyBaseItem _item = _list[i];
            if (_item != null)
            {
                if (_item.itemId == itemId)
                {
                    return _item;
                }
            }
        }
        return null;
    }
}
