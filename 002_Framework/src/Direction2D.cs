/// <summary>
/// Four relative directions; FORWARD is 0, then BACKWARD, LEFT, RIGHT.
/// </summary>
public enum Direction2D { FORWARD, BACKWARD, LEFT, RIGHT };
