/// <summary>
/// Two-value enum that tells an exception apart from a disconnect; Exception is 0.
/// </summary>
public enum DisType
{
    Exception,
    Disconnect
}
