using System;
using UnityEngine;

public class AudioMixedController : MonoBehaviour
{
    public void OnContusion()
    {
        throw new NotImplementedException();
    }
}
