/// <summary>
/// Marks the views that UIMgr shows.
/// </summary>
public interface IView
{
}
