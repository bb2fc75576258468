using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemHolder : MonoBehaviour
{
    protected List<BaseItem> m_holder = new List<BaseItem>();

    public string SaveKey
    {
        get { return GetComponent<SaveKey>().Key; }
    }

    protected virtual IEnumerator Start()
    {
        throw new NotImplementedException();
    }

    protected virtual void OnEnable()
    {
        throw new NotImplementedException();
    }

    protected virtual void OnDisable()
    {
        throw new NotImplementedException();
    }

    public void AddItem(BaseItem item)
    {
        m_holder.Add(item);
    }
}
