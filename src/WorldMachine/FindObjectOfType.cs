/*
 * Action listed in the find menu that has no members or behaviour.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachine
{
    [MenuLocation("Unity/Objects/Find/Find object of type")]
    public class FindObjectOfType : Action
    {

    }
}
