/*
 * Serializable record pairing an item id with its object and parent.
 */
using System;
using UnityEngine;

[Serializable]
public class MyBaseItem
{
    public int itemId;
    public GameObject itemObj;
    public GameObject itemParent;
}
