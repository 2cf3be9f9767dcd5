// Stand-in for NGUI's NGUITools helpers and its BetterList container.
using System;
using UnityEngine;

public static class NGUITools
{
    // the first T on the object or above it
    public static T FindInParents<T>(GameObject _object) where T : Component
    {
        for (Transform kNode = _object != null ? _object.transform : null; kNode != null; kNode = kNode.parent)
        {
            T kFound = kNode.gameObject.GetComponent<T>();
            if (kFound != null) { return kFound; }
        }
        return null;
    }

    public static bool GetActive(GameObject _object) { return _object != null && _object.activeInHierarchy; }

    // the highest widget depth on the object, 0 if it has none
    public static int CalculateRaycastDepth(GameObject _object)
    {
        UIWidget[] kWidgets = _object.GetComponents<UIWidget>();
        if (kWidgets.Length == 0) { return 0; }
        int kDepth = int.MinValue;
        foreach (UIWidget kWidget in kWidgets) { kDepth = Math.Max(kDepth, kWidget.depth); }
        return kDepth;
    }

    // the camera's world corners at z 0: bottom-left, top-left, top-right, bottom-right
    public static Vector3[] getWorldCorners(Camera _camera)
    {
        return new Vector3[]
        {
            _camera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f)),
            _camera.ViewportToWorldPoint(new Vector3(0f, 1f, 0f)),
            _camera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f)),
            _camera.ViewportToWorldPoint(new Vector3(1f, 0f, 0f)),
        };
    }
}

//-------------------------------------------------------------------
public class BetterList<T>
{
    public delegate int CompareFunc(T left, T right);

    public T[] buffer = new T[0];
    public int size = 0;

    /// <summary>
    /// This stub's indexer only reads, whereas NGUI's BetterList indexer can also set an item.
    /// </summary>
    public T this[int _index] { get { return buffer[_index]; } }

    public void Add(T _item)
    {
        if (size == buffer.Length) { Array.Resize(ref buffer, Math.Max(8, size * 2)); }
        buffer[size++] = _item;
    }

    public void Clear()
    {
        Array.Clear(buffer, 0, size);
        size = 0;
    }

    public void Sort(CompareFunc _compare) { Array.Sort(buffer, 0, size, System.Collections.Generic.Comparer<T>.Create((_a, _b) => _compare(_a, _b))); }

    internal int indexOf(T _item) { return Array.IndexOf(buffer, _item, 0, size); }

    internal void remove(T _item)
    {
        int kIndex = indexOf(_item);
        if (kIndex < 0) { return; }
        --size;
        Array.Copy(buffer, kIndex + 1, buffer, kIndex, size - kIndex);
        buffer[size] = default(T);
    }
}
