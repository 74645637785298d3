/*
 * Builds the persistent UI hierarchy on demand: a root object holding four screen-space canvases
 * (fixed, popup, message and top), each with its own orthographic camera. It also holds an
 * inactive cache parent and a fresh EventSystem. UIMgr parents views under these transforms
 * according to their UIType and parks hidden views under cacheRoot. Each canvas's camera renders
 * only that canvas's layer, and the rising camera depths stack the layers, with top drawn last.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance
    {
        get
        {
            // Lazy creation: the first access builds the whole hierarchy, and a later access
            // rebuilds it if the instance was destroyed.
            if (m_instance == null)
            {
                InitRoot();
            }
            return m_instance;
        }
    }

    private static UIRoot m_instance = null;
    public Transform root;
    public Transform fixedRoot;
    public Transform popupRoot;
    public Transform messageRoot;
    public Transform cacheRoot;
    public Transform topRoot;

    void Awake()
    {
        // AddComponent runs Awake at once, so the root built in InitRoot is marked persistent as
        // soon as the component is added.
        DontDestroyOnLoad(gameObject); //保证切换场景的时候UI框架不销毁
    }

    static void InitRoot()
    {
        var go = new GameObject("UIRoot");
        go.layer = LayerMask.NameToLayer("UI");
        m_instance = go.AddComponent<UIRoot>();

        Vector3 pos = new Vector3(0, 0, 0);
        Vector2 d = new Vector2(0, 0);
        go.AddComponent<RectTransform>();
        var rect = go.GetComponent<RectTransform>();
        rect.localPosition = pos;
        rect.sizeDelta = d;
        m_instance.root = go.transform;

        var sub = CreateSubCanvasForRoot("ui_fix", go.transform, 0, 0);
        sub.name = "FixedRoot";
        m_instance.fixedRoot = sub.transform;

        // The last argument is the camera depth: fixed 0, popup 2, message 3, top 4, so higher
        // layers draw over lower ones.
        sub = CreateSubCanvasForRoot("ui_pop", go.transform, 0, 2);
        sub.name = "PopupRoot";
        m_instance.popupRoot = sub.transform;

        sub = CreateSubCanvasForRoot("ui_msg", go.transform, 0, 3);
        sub.name = "MessageRoot";
        m_instance.messageRoot = sub.transform;

        sub = CreateSubCanvasForRoot("ui_top", go.transform, 0, 4);
        sub.name = "TopRoot";
        m_instance.topRoot = sub.transform;

        // A plain object with no canvas or camera; hidden views placed here are not rendered.
        sub = new GameObject();
        sub.transform.parent = go.transform;
        sub.name = "CacheRoot";
        m_instance.cacheRoot = sub.transform;

        var Eventsystem = GameObject.Find("EventSystem");

                // Any existing EventSystem is destroyed immediately and a new one is created under
                // the persistent root, so only one remains and it survives scene changes.
                if(Eventsystem!=null)
                {
                   GameObject.DestroyImmediate(Eventsystem);
                }
                    var newEventsystem = new GameObject("EventSystem");
                    newEventsystem.layer = LayerMask.NameToLayer("UI");
                    newEventsystem.transform.SetParent(go.transform);
                    newEventsystem.AddComponent<UnityEngine.EventSystems.EventSystem>();
                    newEventsystem.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();

    }

    /// <summary>
    /// The layerName string is used three times: as the object layer, as the canvas sorting layer
    /// and as the camera culling mask, so these names must exist as both layers and sorting layers.
    /// </summary>
    static GameObject CreateSubCanvasForRoot(string layerName, Transform root, int sort, int depth)
    {
        var subCanvas = new GameObject("canvas");
        subCanvas.transform.parent = root;
        subCanvas.layer = LayerMask.NameToLayer(layerName);
        var canvas = subCanvas.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.pixelPerfect = true;
        canvas.overrideSorting = true;
        canvas.sortingOrder = sort;

        ////面板区相机
        GameObject sceneCamera = new GameObject("UICamera");
        sceneCamera.layer = LayerMask.NameToLayer(layerName);
        sceneCamera.transform.parent = subCanvas.transform;
        sceneCamera.transform.localPosition = new Vector3(0f, 0f, -100f);
        var common = sceneCamera.AddComponent<Camera>();
        // Depth-only clearing keeps what lower-depth cameras drew, so each layer renders over the
        // previous one.
        common.clearFlags = CameraClearFlags.Depth;
        common.orthographic = true;
        common.farClipPlane = 200f;
        canvas.worldCamera = common;
        canvas.sortingLayerName = layerName;
        common.cullingMask = 1 << LayerMask.NameToLayer(layerName);
        common.nearClipPlane = -50;
        // These later values replace the far plane of 200 set earlier, leaving a clip range of -50
        // to 50 around the camera.
        common.farClipPlane = 50;
        common.depth = depth;
        sceneCamera.AddComponent<GUILayer>();

        var canvasScaler = subCanvas.AddComponent<CanvasScaler>();
        canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;

        //这样写才没有错误信息
#pragma warning disable 0618
        canvasScaler.referenceResolution = new Vector2(1280, 720);
#pragma warning restore 0618

        // Expand scales against 1280 by 720 so that the whole reference area always fits on
        // screen.
        canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;

        var rect = subCanvas.GetComponent<RectTransform>();
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);	//Left Right Top Bottom
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
        rect.anchorMin = Vector2.zero;
        // Full-stretch anchors make each canvas cover its parent.
        rect.anchorMax = Vector2.one;
        subCanvas.AddComponent<GraphicRaycaster>();
        return subCanvas;
    }

    void OnDestroy()
    {
        // Clearing the static field lets the next Instance access build a new root.
        m_instance = null;
    }
}
