// The corners of a rectangle, as indexes of a corner array.
public enum EGizmoConner
{
    min = 0,
    maxY = 1,
    max = 2,
    maxX = 3,
}
