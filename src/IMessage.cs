/// <summary>
/// 消息
/// </summary>
public interface IMessage
{
    /// <summary>
    /// 获取消息名称
    /// </summary>
    string Name { get; }

    /// <summary>
    /// 消息体
    /// </summary>
    object Body { get; set; }

    /// <summary>
    /// 消息类型
    /// </summary>
    string Type { get; set; }

    /// <summary>
    /// 字符串表示
    /// </summary>
    /// <returns>string</returns>
    string ToString();
}
