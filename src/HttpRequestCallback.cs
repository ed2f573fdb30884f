/*
 * Every hook does nothing by default, so a subclass overrides only the results it handles.
 */
using System;
using UnityEngine;
using SimpleJSON;

[System.Serializable]
public class HttpRequestCallback {
    public HttpRequestCallback(){}

    public virtual void ImageDownloaded(Sprite sp){}
    public virtual void Failed(){}
    public virtual void PurchaseResponce(JSONNode jsonString){}
}
