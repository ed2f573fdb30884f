/*
 * Heap elements compare with one another and store their own slot index, which can be read and
 * set.
 */
using System;

public interface IHeapItem<T> : IComparable<T> {
    int HeapIndex {
        get;
        set;
    }
}
