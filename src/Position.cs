/// <summary>
/// Three placement values, Middle, Bottom and Bottom02, in that numeric order.
/// </summary>
public enum Position {
    Middle,
    Bottom,
    Bottom02
}
