/// <summary>
/// Moves between the loading screen, the hall and a table. A table is the common table view with
/// the view of its kind over it; the common view's own Active closes the hall and opens the play
/// area.
/// </summary>
public class SceneUtil
{
    public static void HallGotoGame(TableType tableType)
    {
        ShowTable(tableType);
    }

    /// <summary>
    /// Rejoining a table straight after login: the loading screen closes once the table is up.
    /// </summary>
    public static void LoadingGotoGame(TableType tableType)
    {
        ShowTable(tableType);
        SingletonMonoBehaviour<UIMgr>.Instance.Close<LoadingView>();
    }

    /// <summary>
    /// The hall closes the loading screen itself.
    /// </summary>
    public static void LoadingGotoHall()
    {
        SingletonMonoBehaviour<UIMgr>.Instance.Show<HallView>(GameConst.EntranceType.type_fromLogin);
    }

    public static void GameGotoHall(GameConst.EntranceType entranceType)
    {
        CloseTable();
        SingletonMonoBehaviour<UIMgr>.Instance.Show<HallView>(entranceType);
    }

    /// <summary>
    /// A player still in the cup goes back to the cup screen; one who went bankrupt is out and
    /// stays in the hall.
    /// </summary>
    public static void GameCupGotoHall(bool isSelfBankruptcy)
    {
        GameGotoHall(GameConst.EntranceType.type_fromGame);
        if (!isSelfBankruptcy)
        {
            SingletonMonoBehaviour<UIMgr>.Instance.Show<CupView>();
        }
    }

    /// <summary>
    /// The table manager learns the kind first, since the views read it when they activate; the
    /// common view opens next, since the kind's view reads its mediator when it activates.
    /// </summary>
    private static void ShowTable(TableType tableType)
    {
        MgrHelper.Table.SetTableType(tableType);
        UIMgr uiMgr = SingletonMonoBehaviour<UIMgr>.Instance;
        uiMgr.Show<CommonTableView>();
        switch (tableType)
        {
            case TableType.ClassicsRoom:
                uiMgr.Show<ClassicTableView>();
                break;
            case TableType.PersonaRoom:
                uiMgr.Show<PersonalTableView>();
                break;
            case TableType.CupRoom:
                uiMgr.Show<CupTableView>();
                break;
        }
    }

    /// <summary>
    /// The kind's view closes before the common view, whose close removes the table mediator;
    /// the play area that the common view opened closes last.
    /// </summary>
    private static void CloseTable()
    {
        UIMgr uiMgr = SingletonMonoBehaviour<UIMgr>.Instance;
        uiMgr.Close<ClassicTableView>();
        uiMgr.Close<PersonalTableView>();
        uiMgr.Close<CupTableView>();
        uiMgr.Close<CommonTableView>();
        uiMgr.Close<PlayView>();
    }
}
