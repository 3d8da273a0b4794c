/// <summary>
/// Four directions, declared in the order up, down, left, right.
/// </summary>
public enum Direction {
	UP, DOWN, LEFT, RIGHT
}
