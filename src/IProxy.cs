/// <summary>
/// 数据代理接口
/// </summary>
public interface IProxy
{
    string ProxyName { get; }

    /// <summary>
    /// Typed as object, so callers cast it back to the concrete data type.
    /// </summary>
    object Data { get; set; }

    void OnRegister();

    void OnRemove();
}
