/// <summary>
/// 变量类型
/// </summary>
public enum VariableType
{
    /// <summary>
    /// The underscores are needed because int, float and string are keywords and cannot be bare
    /// member names.
    /// </summary>
    _int,
    _float,
    _string
}
