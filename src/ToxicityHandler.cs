/// <summary>
/// The player's toxicity: raised and lowered by scripts.
/// </summary>
public class ToxicityHandler : DamageLevelHandler
{
    protected override DamageInfo.DamageType DamageType
    {
        get { return DamageInfo.DamageType.Chemical; }
    }

    public void AddToxicity(float amount)
    {
        Raise(amount);
    }

    public void Detoxicate(float amount)
    {
        Raise(-amount);
    }
}
