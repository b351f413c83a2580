/// <summary>
/// Kinds of editable object; Null is the zero default, followed by Text, Image and Video.
/// </summary>
public enum EditObjType
{
    Null,
    Text,
    Image,
    Video
}
