/*
 * Holds one group of string settings in a Hashtable, stored in PlayerPrefs as JSON under the key
 * that GetBucketKey returns. Load replaces the table from storage, and Set marks it dirty so that
 * Save writes only after a change.
 */
using System.Collections;
using System.Collections.Generic;
using Core.Utils;
using UnityEngine;

public class BucketBase
{
    private Hashtable m_values = new Hashtable();
    private bool m_dirty;

    public virtual string GetBucketKey()
    {
        return "BUCKET_DEFAULT";
    }

    public virtual void AddKeys(Dictionary<string, BucketBase> keyBucketDict)
    {
    }

    public virtual bool GetAllowsCloudSave()
    {
        return true;
    }

    public string Get(string key)
    {
        return m_values[key] as string;
    }

    public void Set(string key, string value)
    {
        m_values[key] = value;
        m_dirty = true;
    }

    public void Load()
    {
        // Stored data that is absent or does not decode to a table gives an empty table.
        m_values = JSON.JsonDecode(PlayerPrefs.GetString(GetBucketKey(), "")) as Hashtable ?? new Hashtable();
    }

    public void Save()
    {
        if (m_dirty)
        {
            PlayerPrefs.SetString(GetBucketKey(), JSON.JsonEncode(m_values));
            m_dirty = false;
        }
    }
}
