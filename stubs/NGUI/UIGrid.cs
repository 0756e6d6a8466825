// Small working replacement for NGUI's UIGrid, written from the game's calls: it orders its
// children and places them in a row, one cellWidth apart. Not NGUI; see README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom
    }

    public float cellWidth;
    public Sorting sorting = Sorting.None;
    public Comparison<Transform> onCustomSort;
    public Action onReposition;
    public bool repositionNow;

    /// <summary>The children, ordered by onCustomSort (Custom), by local x (Horizontal) or as they stand.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i));
        if (sorting == Sorting.Custom && onCustomSort != null)
        {
            return list.OrderBy(t => t, Comparer<Transform>.Create(onCustomSort)).ToList();
        }
        if (sorting == Sorting.Horizontal)
        {
            return list.OrderBy(t => t.localPosition.x).ToList();
        }
        return list;
    }

    public void AddChild(Transform t)
    {
        t.parent = transform;
        Layout();
    }

    public bool RemoveChild(Transform t)
    {
        if (t.parent != transform) return false;
        t.parent = null;
        Layout();
        return true;
    }

    /// <summary>Places the children and then calls onReposition; only this calls it.</summary>
    public void Reposition()
    {
        repositionNow = false;
        Layout();
        if (onReposition != null) onReposition();
    }

    void Layout()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            list[i].localPosition = new Vector3(i * cellWidth, 0, list[i].localPosition.z);
        }
    }
}
