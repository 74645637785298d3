/// <summary>
/// Holds a single public string field, configMd5, for a config request.
/// </summary>
public class UserConfigReq
{
    public string configMd5;
}
