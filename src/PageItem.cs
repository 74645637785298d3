/*
 * Fills a UI list with one text Item per integer: PageItem clones its prefab Item for each value,
 * places the clone beside the prefab under the same parent, and keeps it in listItem.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour {
    public Text txt;

    public void Init(int data) {
        txt.text = data.ToString();
    }
}

public class PageItem : MonoBehaviour {
    public Item prefabItem;
    private List<Item> listItem = new List<Item>();

    public void Init(List<int> datas) {
        for (int i = 0, l = datas.Count; i < l; i++) {
            var item = CreateItem(datas[i]);
            // Init appends without clearing listItem or destroying earlier clones, so calling it
            // twice adds a second set of items.
            listItem.Add(item);
        }
    }

    private Item CreateItem(int data) {
        var item = Instantiate(prefabItem);
        // Activating each clone shows it whatever the prefab's own active state is.
        item.gameObject.SetActive(true);
        item.transform.SetParent(prefabItem.transform.parent);
        // SetParent keeps the world position by default, so scale and position are reset
        // afterwards to the parent's local origin.
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        item.Init(data);
        return item;
    }
}
