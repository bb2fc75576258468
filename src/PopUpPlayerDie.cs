public class PopUpPlayerDie : BaseUIWindow
{
    public void Open()
    {
        SetActive(true);
    }
}
