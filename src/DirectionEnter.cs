/// <summary>
/// Two plain enums: eight entry directions, four of them Small variants, and seven fade in/out
/// modes.
/// </summary>
public enum DirectionEnter {
    Left,
    Right,
    Forward,
    Back,
    LeftSmall,
    RightSmall,
    ForwardSmall,
    BackSmall
}

public enum FadeInOutStatus {
    In,
    Out,
    InOut,
    In_OutAfterCollision,
    InAfterCollision,
    OutAfterCollision,
    InOutAfterCollision
}
