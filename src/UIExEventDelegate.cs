/*
 * Plain holders for UI references: one attribute row's widgets with its ExAttr, a quality panel,
 * and a quality/index pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttrStruct
{
    public Transform m_pan;
    public Image m_imgLock;
    public Text m_txtContent;
    public TButton m_btnLock;
    public TButton m_btnCancel;
    public Spine.Unity.SkeletonGraphic m_skeleton;
    /// <summary>
    /// Starts as a zeroed ExAttr, so a row can be read before real data is assigned.
    /// </summary>
    public ExAttr attr = new ExAttr();
}
public class TreasureQualityPan
{
    public Image m_imgLight;
    public System.Collections.Generic.List<Transform> m_contentList;
}


public class TreasureQuality
{
    public int quality;//数据
    public int index;
}
