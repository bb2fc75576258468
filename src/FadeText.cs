using System;
using UnityEngine;

public class FadeText : MonoBehaviour
{
    public string text
    {
        set
        {
            throw new NotImplementedException();
        }
    }
}
