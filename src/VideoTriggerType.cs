/// <summary>
/// 视频的触发方式
/// </summary>
public enum VideoTriggerType
{
    /// <summary>
    /// Auto is 0, so an unassigned field reads as Auto.
    /// </summary>
    Auto,
    ToObject
}
