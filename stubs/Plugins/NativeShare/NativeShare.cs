// Stands in for the NativeShare plugin: the share sheet is not shown, the share is logged.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    private readonly List<string> files = new List<string>();
    private string title;
    private string text;

    public NativeShare AddFile(string filePath, string mime)
    {
        if (!string.IsNullOrEmpty(filePath))
        {
            files.Add(filePath);
        }
        return this;
    }

    public NativeShare SetTitle(string title)
    {
        this.title = title;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        Debug.Log("Shared: " + title + ": " + text + (files.Count > 0 ? " [" + string.Join(", ", files) + "]" : ""));
    }
}
