using System.Collections.Generic;
using Core.Utils;
using UnityEngine;
using static DrawItServerObject.WordPacks;
using Evrario.Market;
using LanneVik;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class GridPacksOwned : BaseBehaviour {

    [SerializeField]
    private GridWordPackCell m_prefabCell;
    [SerializeField]
    private Transform m_gridTransform;

    protected override void Awake() {
        base.Awake();
    }

    public void Configure() {
        if (m_gridTransform.childCount == 0) {
            List<InventoryItem> wordPackInvItems = InventoryItemManager.Instance.GetInventoryItemsByCategory("word_packs");
            foreach(InventoryItem wordPackInvItem in wordPackInvItems){
                GridWordPackCell cell = Instantiate(m_prefabCell);
                cell.transform.SetParent(m_gridTransform, false);

                cell.Config(wordPackInvItem);
            }
        }
        else {
            for(int i = 0; i < m_gridTransform.childCount; i++) {
                Transform child = m_gridTransform.GetChild(i);
                GridWordPackCell cell = child.gameObject.GetComponent<GridWordPackCell>();
                
                if (cell != null) {
                    cell.Refresh();
                }
            }
        }
    }
}
