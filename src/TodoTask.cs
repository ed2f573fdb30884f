using System;

/// <summary>
/// A task of the to-do list: build a factory or a decoration, or make or collect a product, a
/// Target number of times.
/// </summary>
public class TodoTask : IComparable<TodoTask>
{
    public TaskType Type;
    public int ItemID;
    public string Title;
    public string Msg;
    public int Target;
    public int CurrentCount;

    public TodoTask(TaskType type, int itemId, int target)
    {
        Type = type;
        ItemID = itemId;
        Target = target;
        Title = Factory.getTitleForTask(type, type == TaskType.Create_Factory ? Factory.GetFactory(itemId) : null);
        Msg = string.Empty;
    }

    /// <summary>
    /// Tasks list by kind, then by item.
    /// </summary>
    public int CompareTo(TodoTask other)
    {
        int compare = Type.CompareTo(other.Type);
        if (compare == 0)
        {
            compare = ItemID.CompareTo(other.ItemID);
        }
        return compare;
    }
}
