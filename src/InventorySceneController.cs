/*
 * Builds the inventory screen once startup has finished. It labels the top HUD, then
 * SessionReadyCallback either shows a timeout popup or runs UpdateUI. UpdateUI first has SyncData
 * fill the sorted category and item fields, then has PopulateButtonList lay them out, so SyncData
 * must run first. The layout stacks each category's heading and item rows downward from the
 * origin, sizing the gaps from the prefab heights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Thrift.Protocol;
using ThriftDataModel;

public class InventorySceneController : SceneController<InventorySceneModel>
{
    public UIPanel RootPanel;
    public GameObject ScrollView;
    public GameObject RowPrefab;
    public GameObject CategoryHeadingPrefab;

    public float startOfCategorySpace;
    public float endOfCategorySpace;
    public float inBetweenRowSpace;

    /// <summary>
    /// Enabled categories in ascending DisplayOrder, filled by SyncData.
    /// </summary>
    List<ThriftDataModel.InventoryCategory> categories;
    /// <summary>
    /// Maps each CategoryID in categories to that category's items, sorted by CategoryDisplayOrder.
    /// </summary>
    Dictionary<int, List<Item>> categoryItemMap;


    public override void Awake()
    {
        base.Awake();
    }

    public void Start()
    {
        StartupManager.Instance.Callback(() =>
        {
            PersistentSceneObjects persistentObjects = GetComponent<PersistentSceneObjects>();
            TopHUDController topHUD = persistentObjects.GetPersistentObjectComponent<TopHUDController>();
            topHUD.heading.text = "인벤토리";
            topHUD.subHeading.text = string.Empty;
            topHUD.heading.color = new Color(1.0f, 1.0f, 1.0f);

            SessionReadyCallback();
        });
    }

    protected void SessionReadyCallback()
    {
        // A null offer list counts as a failed load, so the popup is shown and no list is built.
        if (DataModelManager.Instance.DataModel.GachaOffers == null) // 실패
        {
            StandardPopupDataModel model = StandardPopupDataModel.Ok("로딩 시간 초과", "잠시 후 다시 시도해주세요", StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(model);
        }
        else
        {
            UpdateUI();
        }
    }

    void UpdateUI()
    {
        SyncData();
        PopulateButtonList();
    }

    void SyncData()
    {
        // List.Sort is not stable, so entries with equal DisplayOrder may come out in any order.
        // The same holds for the item sort below.
        categories = DataModelManager.Instance.DataModel.Inventory.Values.ToList().FindAll(x => x.IsEnabled == true);
        categories.Sort((a, b) =>
        {
            if (a.DisplayOrder > b.DisplayOrder) return 1;
            else if (a.DisplayOrder == b.DisplayOrder) return 0;
            else return -1;
        });

        categoryItemMap = new Dictionary<int, List<Item>>();
        foreach (var category in categories)
        {
            List<Item> items = DataModelManager.Instance.DataModel.Items.Values.ToList().FindAll(x => x.CategoryID == category.CategoryID);
            items.Sort((x, y) => {
                if (x.CategoryDisplayOrder > y.CategoryDisplayOrder) return 1;
                else if (x.CategoryDisplayOrder == y.CategoryDisplayOrder) return 0;
                else return -1;
            });

            // Dictionary.Add throws if two enabled categories share a CategoryID.
            categoryItemMap.Add(category.CategoryID, items);
        }
    }

    void PopulateButtonList()
    {
        Vector3 currentPosition = new Vector3(0, 0, 0);
        
        // The widths are written onto the prefabs themselves before cloning, so every heading and
        // row created below matches the panel width.
        RowPrefab.GetComponent<UIWidget>().width = (int)RootPanel.width;
        CategoryHeadingPrefab.GetComponent<UIWidget>().width = (int)RootPanel.width;

        float rowPrefabHeight = RowPrefab.GetComponent<UIWidget>().height;
        float categoryHeadingHeight = CategoryHeadingPrefab.GetComponent<UIWidget>().height;

        BoxCollider boxCollider;
        Vector3 newCenter;
        int itemsPerRow = RowPrefab.GetComponent<InventoryRow>().ItemsPerRow;
        

        foreach (var category in categories)
        {
            // A category with no items gets no heading.
            if (!categoryItemMap.ContainsKey(category.CategoryID))
                continue;
            List<Item> items = categoryItemMap[category.CategoryID];
            if (items.Count == 0)
                continue;

            GameObject newCategoryHeading = NGUITools.AddChild(ScrollView, CategoryHeadingPrefab);
            newCategoryHeading.GetComponent<InventoryCategory>().InitCategory(category.DisplayName);

            newCategoryHeading.transform.localPosition = currentPosition;
            // The cursor moves down by the heading height times startOfCategorySpace. For example,
            // a height of 40 and a factor of 1.5 put the first row 60 units lower.
            currentPosition.y -= categoryHeadingHeight * startOfCategorySpace;

            boxCollider = newCategoryHeading.GetComponent<BoxCollider>();
            newCenter = boxCollider.center;
            newCenter.z = 10f;
            boxCollider.center = newCenter;

            for(int i = 0; i < items.Count; )
            {
                GameObject newRow = NGUITools.AddChild(ScrollView, RowPrefab);

                // The last row takes whatever is left over. For example, 7 items at 3 per row give
                // rows of 3, 3 and 1.
                int size = items.Count - i > itemsPerRow ? itemsPerRow : items.Count - i;

                newRow.GetComponent<InventoryRow>().InitRow((items.GetRange(i, size)).ToArray());

                boxCollider = newRow.GetComponent<BoxCollider>();
                newCenter = boxCollider.center;
                newCenter.z = 10f;
                boxCollider.center = newCenter;

                newRow.transform.localPosition = currentPosition;
                currentPosition.y -= rowPrefabHeight * inBetweenRowSpace;

                // i advances by a full row even after the shorter last row, which ends the loop
                // because i then reaches or passes items.Count.
                i += itemsPerRow;
            }

            // Leaves a trailing gap after the category's last row, before the next heading.
            currentPosition.y -= categoryHeadingHeight * endOfCategorySpace;
        }
    }
}
