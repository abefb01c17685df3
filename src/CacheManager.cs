/*
 * Keeps objects in memory by string key; the first value stored for a key stays, and a missing key
 * returns null.
 */
using System.Collections.Generic;

public class CacheManager : Singleton<CacheManager>
{
    private Dictionary<string, object> dic = new Dictionary<string, object>();
    public void AddToCache(string key, object val)
    {
        if (dic.ContainsKey(key) == false)
        {
            dic.Add(key, val);
        }
    }

    public object GetFromCache(string key)
    {
        if (dic.ContainsKey(key))
        {
            return dic[key];
        }
        return null;
    }
}
