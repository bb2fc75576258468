/// <summary>
/// The player's radiation: raised by scripts and worn items, lowered by scripts and antirad items.
/// </summary>
public class RadiationHandler : DamageLevelHandler
{
    protected override DamageInfo.DamageType DamageType
    {
        get { return DamageInfo.DamageType.Radiation; }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribed while enabled and removed in OnDisable, so a disabled handler ignores used
        // items.
        EventManager.Instance.OnUseItem += UseAntiradin;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.Instance.OnUseItem -= UseAntiradin;
    }

    public void Irradiate(float amount)
    {
        Raise(amount);
    }

    public void Deradiate(float amount)
    {
        // Lowering goes through Raise with the negated amount, e.g. Deradiate(20) calls
        // Raise(-20).
        Raise(-amount);
    }

    private void UseAntiradin(IconItem icon)
    {
        // Items of any other type give null from the as-cast and are ignored.
        AntiradinItem antiradin = icon.Item as AntiradinItem;
        if (antiradin != null)
        {
            Deradiate(antiradin.AntiRadiation);
        }
    }
}
