/// <summary>
/// Parent kinds for a node; Null is 0, followed by Component and Graph.
/// </summary>
public enum NodeParentType
{
    Null,
    Component,//组件
    Graph
}
