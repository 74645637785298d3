/*
 * Lazily created singleton overlay under the popup root that hosts the special-card animation.
 * Instance loads the prefab on first access, parents it, and finds or adds the component, whose
 * Awake hides the object. Show activates it and moves it to the top of its siblings. Destroy
 * removes the object and clears the cached instance, so the next access loads a fresh one.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameEffectLayer : MonoBehaviour
{
    private Transform Content;

    private Animator specialCardAni;

    private static GameEffectLayer instance;
    public static GameEffectLayer Instance
    {
        get
        {
            if (instance == null)
            {
                string path = PathUtil.GetGameUIPath("UI_EffectLayer");

                GameObject go = PathUtil.GetAb2Obj<GameObject>(path, true);
                go.name = typeof(GameEffectLayer).Name;

                RectTransform rect = go.GetComponent<RectTransform>();
                rect.SetParent(UIRoot.Instance.popupRoot);
                rect.offsetMin = new Vector2(0, 0);
                // offsetMin (0,0) and offsetMax (1,1) place the rect's edges relative to its
                // anchors.
                rect.offsetMax = new Vector2(1, 1);
                rect.localScale = Vector3.one;

                instance = go.GetComponent<GameEffectLayer>();

                if (instance == null)
                {
                    instance = go.AddComponent<GameEffectLayer>();
                }
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    void Awake()
    {
        // The Animator sits on this same object, so this SetActive and Hide both deactivate the
        // layer itself.
        this.specialCardAni = this.transform.GetComponent<Animator>();
        specialCardAni.gameObject.SetActive(false);
        Hide();
    }

    public void Init()
    {
    }

    public Animator GetSpecialCardAni()
    {
        return this.specialCardAni;
    }

    public Transform GetSpecialCardRoot()
    {
        // Goes through Instance, which loads the layer first if none exists.
        return Instance.specialCardAni.transform.Find("play_cards");
    }

    public Transform GetSpecialRoleRoot()
    {
        return Instance.specialCardAni.transform.Find("role_position");
    }

    public void Hide()
    {
        this.transform.gameObject.SetActive(false);
    }
    public void Show()
    {
        this.transform.gameObject.SetActive(true);
        this.transform.SetAsLastSibling();
    }

    public void Destroy()
    {
        if (this.specialCardAni != null)
        {
            // The animator's object is the layer's own object, so this destroys the whole layer.
            GameObject.DestroyObject(this.specialCardAni.gameObject);
        }
        instance = null;
    }
}
