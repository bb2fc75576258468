/*
 * Declares a component with no fields or behavior.
 */
using UnityEngine;
using UnityEngine.Audio;


public class EnviromentSoundSettings : MonoBehaviour
{
}
