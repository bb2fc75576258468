using System;

[Serializable]
public class CrosshairSetup
{
}
