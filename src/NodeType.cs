/// <summary>
/// 节点类型，左按钮，右按钮
/// </summary>
public enum NodeType
{
    /// <summary>
    /// Left is 0, so an unassigned field reads as Left.
    /// </summary>
    Left,
    Right
}
