using System;
using UnityEngine;

public class ObjectManager
{
    static readonly ObjectManager instance = new ObjectManager();
    public static ObjectManager Instance
    {
        get { return instance; }
    }

    public void PreLoad()
    {
        throw new NotImplementedException();
    }

    public GameObject GetObject(string path)
    {
        throw new NotImplementedException();
    }
}
