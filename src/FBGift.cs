/*
 * FBGiftsBin keeps gifts and requests as string-keyed maps in serializable form, and FBGift holds
 * one parsed request with its sender, creation time and gift amounts.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class FBGiftsBin
{
    public SerializableDictionary<string, object> Gifts = new SerializableDictionary<string, object>();
    public SerializableDictionary<string, object> Reqs = new SerializableDictionary<string, object>();
}

public class FBGift
{
    public string req_id;
    public string from_id;
    public string from_name;
    public DateTime created_time;
    public Dictionary<FBGifts, int> data;
}
