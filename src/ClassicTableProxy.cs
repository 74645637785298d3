/// <summary>
/// Adds classic-table behaviour on top of the shared CommonTableProxy, which is fetched from
/// AppFacade at construction, forwarding initialisation to it and reading its enemy list.
/// </summary>
public class ClassicTableProxy : Proxy, IProxy {
    public static string NAME = "ClassicTableProxy";

    CommonTableProxy m_commonTableProxy;

    /// <summary>
    /// 构造函数
    /// </summary>
    public ClassicTableProxy() : base(NAME) {
        // The as cast yields null if the retrieved proxy isn't a CommonTableProxy, and later calls
        // then fail.
        m_commonTableProxy = AppFacade.Instance.RetrieveProxy(CommonTableProxy.NAME) as CommonTableProxy;
        RegisterMessage();
    }

    ~ClassicTableProxy() {
    }

    public void OnInit(ClassicTableRespondStatus result) {
        m_commonTableProxy.OnInit(result);
    }

    public bool isEnemyRelationship(int uid) {
        if (m_commonTableProxy.enemys == null) {
            return false;
        }
        foreach (EnemyInfo ei in m_commonTableProxy.enemys) {
            UserProxy userProxy = AppFacade.Instance.RetrieveProxy(UserProxy.NAME) as UserProxy;
            // Either side of a pair counts, so uid 7 matches the entries (7, 9) and (3, 7).
            if (uid == ei.uid || uid == ei.enemyUid) {
                return true;
            }
        }
        return false;
    }

    #region Private Methods

    private void RegisterMessage() {
    }

    private void RemoveMessage() {
    }

    #endregion
}
