/*
 * Once the StartupManager callback runs, fills a popup with the display names of currency items
 * whose Id is nonzero and maps each name back to the item's internal name. getTypeName returns the
 * internal name for the current choice and getQuantity the typed amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Helpers;

public class AddCurrencyButtonController : MonoBehaviour
{
	public UIPopupList typeSelector;

	public UIInput quantityInput;

	private Dictionary<string, string> displayNameToRealName;

	private void Start()
	{
		Singleton<StartupManager>.Instance.Callback(AfterDataInitialized);
	}

	private void AfterDataInitialized()
	{
		displayNameToRealName = new Dictionary<string, string>();
		foreach (ThriftDataModel.Item value in Singleton<DataModelManager>.Instance.DataModel.Items.Values)
		{
			if (value.ProductType == ThriftProtocol.ItemType.Currency && value.Id != 0)
			{
				// When two currencies share a display name, the later item's internal name wins.
				displayNameToRealName[value.DisplayName] = value.Name;
			}
		}
		typeSelector.items = LanguageExtensions.ToList<string, string>(displayNameToRealName.Keys);
		typeSelector.value = typeSelector.items[0];
	}

	public string getTypeName()
	{
		return displayNameToRealName[typeSelector.value];
	}

	public int getQuantity()
	{
		return Convert.ToInt32(quantityInput.value);
	}
}
