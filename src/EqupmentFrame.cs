using System;
using UnityEngine;

public class EqupmentFrame : MonoBehaviour
{
    public void RemoveItem()
    {
        throw new NotImplementedException();
    }
}
