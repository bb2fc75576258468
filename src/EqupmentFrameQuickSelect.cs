public class EqupmentFrameQuickSelect : EqupmentFrame
{
    public enum STATE
    {
        None,
        Lock
    }
}
