/// <summary>
/// 视频载体的形状
/// </summary>
public enum VideoShapeType
{
    /// <summary>
    /// Plane is 0, so an unassigned field reads as Plane.
    /// </summary>
    Plane,
    Sphere,
    Cube
}
