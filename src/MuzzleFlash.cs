using System;
using UnityEngine;

public class MuzzleFlash : MonoBehaviour
{
    public void Show()
    {
        throw new NotImplementedException();
    }
}
