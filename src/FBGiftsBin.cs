/*
 * Serializable store of received gifts and of gift requests, keyed by sender.
 */
using System;

[Serializable]
public class FBGiftsBin
{
    public SerializableDictionary<string, object> Gifts = new SerializableDictionary<string, object>();
    public SerializableDictionary<string, object> Reqs = new SerializableDictionary<string, object>();
}
