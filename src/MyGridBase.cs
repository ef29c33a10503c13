/*
 * Serializable record linking a base id to its grid component and item object.
 */
using System;
using UnityEngine;

[Serializable]
public class MyGridBase
{
    public int baseId;
    public GridBaseMono baseMono;
    public GameObject baseGridItem;
}
