/// <summary>
/// A message from a worker thread: its name and one parameter.
/// </summary>
public class NotiData
{
    public string Name;
    public object Param;
}
