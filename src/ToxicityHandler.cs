using System;
using UnityEngine;

public class ToxicityHandler : MonoBehaviour
{
    public void AddToxicity(float amount)
    {
        throw new NotImplementedException();
    }

    public void Detoxicate(float amount)
    {
        throw new NotImplementedException();
    }
}
