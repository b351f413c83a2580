/// <summary>
/// 消息类
/// </summary>
public interface ICommand
{
    /// <summary>
    /// 执行消息
    /// </summary>
    /// <param name="message">信息</param>
    void Execute(IMessage message);
}
