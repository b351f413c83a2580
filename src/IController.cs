using System;



/// <summary>
/// 单例，用来处理消息类型对应的处理类
/// </summary>
public interface IController
{
    /// <summary>
    /// 注册消息对应的Command
    /// </summary>
    /// <param name="messageName">消息名称</param>
    /// <param name="commandType">命令类</param>
    void RegisterCommand(string messageName, Type commandType);

    /// <summary>
    /// 注册View对应的Command
    /// </summary>
    /// <param name="view">View</param>
    /// <param name="commandNames">命令名称集合</param>
    void RegisterViewCommand(IView view, string[] commandNames);

    /// <summary>
    /// 找到消息名称并执行消息
    /// </summary>
    /// <param name="message"></param>
    void ExecuteCommand(IMessage message);

    /// <summary>
    /// 删除命令
    /// </summary>
    /// <param name="messageName">消息名称</param>
    void RemoveCommand(string messageName);

    /// <summary>
    /// 删除命令
    /// </summary>
    /// <param name="view">View</param>
    /// <param name="commandNames">命令名称集合</param>
    void RemoveViewCommand(IView view, string[] commandNames);

    /// <summary>
    /// 是否存在消息
    /// </summary>
    /// <param name="messageName">消息名称</param>
    /// <returns>返回是否存在</returns>
    bool HasCommand(string messageName);
}
