/*
 * Confirmation popup for spending a currency: it shows the item icon, the currency name, the
 * balance and the cost from a ConfirmationPopupDataModel. UpdateUI compares the balance with the
 * cost to decide which action the right button triggers, or whether that button is hidden.
 */
using System;
using UnityEngine;

public class ConfirmationPopupSceneController : PopupController
{
    public UILabel TitleLabel;
    public UILabel NameLabel;
    public UILabel BalanceLabel;
    public UILabel CostLabel;
    public GameObject[] Icons;
    public GameObject RightButton;
    public GameObject LeftButton;

    protected ConfirmationPopupDataModel model = null;
    private Action purchaseAction = null;
    protected bool closeAfterPurchase = true;

    public void Start()
    {
        // sceneModel must be a ConfirmationPopupDataModel, because every line below reads from it.
        model = sceneModel as ConfirmationPopupDataModel;

        // UpdateUI puts the shortfall title over model.Title when the balance is short.
        TitleLabel.text = model.Title;
        UpdateUI();
        NameLabel.text = model.CurrencyName;
        BalanceLabel.text = model.Balance.ToString();
        CostLabel.text = model.Cost.ToString();

        // Every icon object shows the same item, the model's ItemId.
        foreach(GameObject icon in Icons)
        {
            SetItemIcon(model.ItemId, icon);        
        }
    }

    public void OnCloseButton()
    {
        Close();
    }

    public virtual void Update()
    {
        if (UICamera.IsBlockingInput())
        {
            return;
        }
    }

    public void OnPurchaseButton()
    {
        // When closeAfterPurchase is set, the popup closes before the chosen action runs.
        if (closeAfterPurchase)
        {
            Close();
        }
        purchaseAction.Invoke();
    }

    public void UpdateUI()
    {
        // A cost equal to the balance counts as affordable: a cost of 100 with a balance of 100
        // binds ConfirmAction.
        if (model.Cost > model.Balance)
        {
            TitleLabel.text = model.CurrencyName + " 불충분";
            if(null == model.SecondAction)
            {
                RightButton.SetActive(false);
                // With a shortfall and no SecondAction, the remaining left button is moved to x =
                // 0 and keeps its y.
                if(LeftButton != null)
                {
                    Vector3 pos = new Vector3(0.0f, LeftButton.transform.localPosition.y, 0.0f);
                    LeftButton.transform.localPosition = pos;
                }
            }
            else
            {
                RightButton.GetComponentInChildren<UILabel>().text = "추가 구입";
                purchaseAction = model.SecondAction;
            }
        }
        else
        {
            RightButton.GetComponentInChildren<UILabel>().text = "확인";
            purchaseAction = model.ConfirmAction;
        }
    }

    public void SetItemIcon(int itemId, GameObject obj)
    {
        ItemIcon icon = obj.GetComponent<ItemIcon>();
        ThriftDataModel.DataModel dm = Singleton<DataModelManager>.Instance.DataModel;
        ThriftDataModel.Item itemDM = dm.Items[itemId];
        icon.setIcon(itemDM.AssetName, dm.GetItemBundleId(itemDM));
    }
}
