using System;
using UnityEngine;
using UnityEngine.UI;

public class FadeText : MonoBehaviour
{
    public string text
    {
        set
        {
            GetComponent<Text>().text = value;
        }
    }
}
