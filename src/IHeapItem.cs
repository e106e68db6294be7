/*
 * Items are comparable to T and expose a read-write integer HeapIndex.
 */
using UnityEngine;
using System;

public interface IHeapItem<T> : IComparable<T> {
    int HeapIndex {
        get;
        set;
    }
}
