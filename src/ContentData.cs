/*
 * A content block made of an id, a content kind and an array of its part data.
 */
using UnityEngine;
using AppContent;

public struct ContentData
{
    public string id;
    public ContentType type;
    public ContentPartData[] contentPartsData;
}
