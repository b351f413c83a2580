// 物体（组件）类型
public enum ComponentType
{
    /// <summary>
    /// Members take values from 0 upward in the declared order, so Button is 0.
    /// </summary>
    Button,
    Audio,
    Model,
    Graph,
    ImgText,
    Video,
    Link,
    Light,
    Texture,
    Particle,
    Control,
    objText
}
