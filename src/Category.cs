/*
 * Builds one titled section of inventory cells. Config sets the title and creates a cell from the
 * resource prefab for each item, and Refresh tells every created cell to update itself.
 */
using System.Collections.Generic;
using LanneVik;
using UnityEngine;
using UnityEngine.UI;

public class Category : MonoBehaviour
{
    private const string CELL_PREFAB = "Prefabs/Customise/InventoryItemCell";

    [SerializeField] private Text m_title;

    private readonly List<InventoryItemCellBase> m_cells = new List<InventoryItemCellBase>();

    public void Config(List<InventoryItem> items, string title, ScrollRect scrollView)
    {
        m_title.text = title;
        // Each Config call appends one cell per item to m_cells, so a second call keeps the first
        // set as well.
        GameObject prefab = Resources.Load<GameObject>(CELL_PREFAB);
        foreach (InventoryItem item in items)
        {
            InventoryItemCellBase cell = Instantiate(prefab, transform).GetComponent<InventoryItemCellBase>();
            cell.Config(item);
            m_cells.Add(cell);
        }
    }

    public void Refresh()
    {
        foreach (InventoryItemCellBase cell in m_cells)
        {
            cell.Refresh();
        }
    }
}
