/*
 * Builds a scrollable grid of character cells for the customise screen and keeps it in step with
 * market and equipment state. Start creates the lists, gathers cell data from shop products
 * (GetData, ordered by SortItems), instantiates and sizes the grid (CreateGrid), then scrolls
 * toward a cell of interest. Later product fetches, equip events and cell callbacks all route into
 * Refresh, which updates the existing cells in place rather than rebuilding them. The back button
 * refreshes notifications, may show an interstitial, and replaces all screens with the start
 * screen.
 */
using Core.Ads;
using Core.Analytics;
using Core.Audio;
using Core.Events;
using Core.Notifications;
using Core.Utils;
using DrawItServerObject;
using Evrario;
using Evrario.Market;
using LanneVik;
using System;
using System.Collections.Generic;
using System.Linq;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class DrawItCustomiseScreen : UI.Screen
{
    #region Constants
    /// <summary>
    /// Offset and threshold are handed unchanged to ScrollViewHelpers.ScrollToSiblingIndex when
    /// scrolling to the chosen cell.
    /// </summary>
    private const float SCROLL_OFFSET = 0.1f;
    private const float SCROLL_THRESEHOLD = 0.4f;
    #endregion

    #region Editor Variables
    [SerializeField]
    private DrawItCustomiseCell m_customiseCell;
    [SerializeField]
    private GridLayoutGroup m_grid;
    [SerializeField]
    private ScrollViewHelpers m_scrollViewHelpers;
    [SerializeField]
    private Text m_skinCountText;

    #endregion

    #region Instance Variables
    private List<DrawItCustomiseCell> m_cells;
    private DrawItCustomiseCell m_selectedCell;
    private List<DrawItCustomiseCell.CellData> m_cellData;

    #endregion

    #region Unity Lifecycle
    protected override void Awake()
    {
        base.Awake();
        // Removed again in OnDestroy, so fetches and equips only refresh cells while this screen
        // exists.
        MarketEvents.ProductsFetched += HandleProductsFetched;
        UIEvents.ItemEquipped += HandleItemEquipped;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        MarketEvents.ProductsFetched -= HandleProductsFetched;
        UIEvents.ItemEquipped -= HandleItemEquipped;
    }

    protected override void Start()
    {
        // Both lists must exist before the calls below; their order matters because CreateGrid
        // reads m_cellData and ScrollToEquipped reads m_cells.
        m_cellData = new List<DrawItCustomiseCell.CellData>();
        m_cells = new List<DrawItCustomiseCell>();

        m_scrollViewHelpers.Config(ScrollFinished,1f);
        GetData();
        CreateGrid();
        ScrollToEquipped();
    }
    #endregion

    #region Instance Methods
    private void SnapToTop()
    {
        m_scrollViewHelpers.SnapToSiblingIndex(0, m_cells.Count);
    }

    private void ScrollFinished()
    {

    }

    /// <summary>
    /// Resets to the top, then picks a target: the first cell with a notification wins at once,
    /// otherwise the last equipped cell found. E.g. [equipped, plain, notified] targets the third
    /// cell, and so does [equipped, plain, equipped]. With no match the view stays at the top.
    /// </summary>
    private void ScrollToEquipped()
    {
        SnapToTop();

        DrawItCustomiseCell cell = null;
        if (m_cells != null)
        {
            for (int i=0; i < m_cells.Count; i++)
            {
                if (m_cells[i].HasNotification())
                {
                    cell = m_cells[i];
                    break;
                } else if (m_cells[i].IsCellEquipped())
                {
                    cell = m_cells[i];
                }
            }
        }
        if (cell != null)
        {
            m_scrollViewHelpers.ScrollToSiblingIndex(cell.transform.GetSiblingIndex(), m_cells.Count, SCROLL_OFFSET, true, SCROLL_THRESEHOLD);
        }
    }

    private void HandleProductsFetched()
    {
        Refresh();
    }

    private void HandleItemEquipped(InventoryItemAccessor itemInfo)
    {
        Refresh();
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Makes one CellData per inventory item code in each product, keeping only codes whose theme
    /// information is a CharacterThemeAccessor; a product with two such codes yields two cells.
    /// </summary>
    private void GetData()
    {
        // get list of things from the market
        List<Product> products = ProductManager.Instance.GetAllShopProducts("characters");

        if (SubscriptionManager.Instance.GetSubscriptionEnabled())
        {
            products.AddRange(ProductManager.Instance.GetAllShopProducts("subscriptions"));
        }

        products.Sort(SortItems);

        foreach (Product product in products)
        {
            foreach (string inventoryItemCode in product.GetInventoryItemCodes())
            {
                InventoryItem inventoryItem = InventoryItemManager.Instance.GetInventoryItem(inventoryItemCode);
                CharacterThemeAccessor item = InventoryItemThemeManager.Instance.GetItemInformation(inventoryItem.clientID) as CharacterThemeAccessor;
                if (item)
                {
                    m_cellData.Add(new DrawItCustomiseCell.CellData(product, item));
                }
            }
        }
    }

    /// <summary>
    /// Comparison for List.Sort: subscriptions first, then purchased products, then ascending
    /// order. E.g. a purchased product with order 5 sorts before an unpurchased one with order 1.
    /// Ties return 0, and List.Sort is not stable, so tied products may appear in any order.
    /// </summary>
    public static int SortItems(Product p1, Product p2)
    {
        if (p1.productType == "subscription" && p2.productType == "subscription")
        {
            return 0;
        }
        else if (p1.productType == "subscription")
        {
            return -1;
        }
        else if (p2.productType == "subscription")
        {
            return 1;
        }

        bool p1Unlocked = InventoryItemManager.Instance.HasPurchasedProduct(p1);
        bool p2Unlocked = InventoryItemManager.Instance.HasPurchasedProduct(p2);

        // if p1 is unlocked and not p2 then it should come first
        if (p1Unlocked && !p2Unlocked)
        {
            return -1;
        }
        // if p2 is unlocked and not p1 then p2 should come first
        else if (p2Unlocked && !p1Unlocked)
        {
            return 1;
        }

        if (p1.order < p2.order)
        {
            return -1;
        }
        else if (p1.order > p2.order)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Each cell gets this screen's Refresh as its callback, so a change in one cell can refresh
    /// all of them.
    /// </summary>
    private void CreateGrid()
    {
        DrawItCustomiseCell t_cell = null;

        Transform t_gridTrans = m_grid.transform;

        float cellHeight = m_grid.cellSize.y;
        float yOffset = m_grid.spacing.y;
        float gridTotalHeight = 0;
        int currentUnlocked = 0;

        for (int i = 0; i < m_cellData.Count; i++)
        {
            t_cell = Instantiate(m_customiseCell, t_gridTrans);
            t_cell.Config(Refresh, m_cellData[i]);

            #region Check Bounds
            // check the bounds
            gridTotalHeight += cellHeight;

            // append it to the list
            m_cells.Add(t_cell);

            if (t_cell.IsCellUnlocked())
            {
                currentUnlocked++;
            }

            #endregion
        }

        #region Grid Bounds
        // E.g. 10 cells in 3 columns give 4 rows; with cells 200 high and spacing 20 the height is
        // 800 + 60 = 860.
        int gridRows = Mathf.CeilToInt((float)m_cellData.Count / (float)m_grid.constraintCount);
        float gridHeight = (gridRows * cellHeight) + ((gridRows - 1) * yOffset);
        RectTransform parentRect = m_grid.transform.parent.transform as RectTransform;
        RectTransform gridRect = m_grid.GetComponent<RectTransform>();

        // Only the part taller than the parent is written to sizeDelta.y: 860 in a 600-high parent
        // gives 260, a shorter grid gives 0. With no cells the result is minus the spacing,
        // clamped to 0.
        float top = Mathf.Max((gridHeight - parentRect.rect.height), 0);
        gridRect.sizeDelta = new Vector2(gridRect.sizeDelta.x, top);
        #endregion
    }

    private void Refresh()
    {
        int currentUnlocked = 0;

        foreach (DrawItCustomiseCell cell in m_cells)
        {
            cell.Refresh();

            if (cell.IsCellUnlocked())
            {
                currentUnlocked++;
            }
        }
    }
    #endregion

    #region UI Callbacks
    /// <summary>
    /// Notifications are refreshed before leaving so they reflect changes made on this screen.
    /// </summary>
    public void OnBackButtonPressed()
    {
        NotificationRefresher.Instance.RefreshLocalNotifications();
        AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_BACK, 2);
        AdsManager.Instance.TryToShowInterstitial("customise_close");
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.START_SCREEN);
    }
    #endregion
}
