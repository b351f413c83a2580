/// <summary>
/// 观察者
/// </summary>
public interface IView
{
    /// <summary>
    /// 观察者的数据处理
    /// </summary>
    void OnMessage(IMessage message);
}
