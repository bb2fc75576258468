using System;
using UnityEngine;

public class RadiationHandler : MonoBehaviour
{
    public void Irradiate(float amount)
    {
        throw new NotImplementedException();
    }

    public void Deradiate(float amount)
    {
        throw new NotImplementedException();
    }
}
