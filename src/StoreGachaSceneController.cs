/*
 * Builds a horizontal, drag-scrolled row of gacha type panels. Once the startup callback finds
 * gachas loaded, the gachas are sorted by display order and those outside their time window are
 * skipped. Each remaining gacha gets a panel with its name, description, countdown and a button
 * controller holding its id and image. Panels are laid out left to right, and the content boundary
 * is then resized and centred over them so the draggable camera can reach every panel.
 */
using System;
using System.Linq;
using ThriftDataModel;
using UnityEngine;
using System.Collections.Generic;
using LanguageExtensions = Helpers.LanguageExtensions;

public class StoreGachaSceneController : GameSceneController<StoreGachaSceneModel>
{
	public GameObject gachaTypePanelPrefab;
	public UIWidget contentBoundry;
	public ScrollerViewport viewPort;
	public UIDraggableCamera draggableCamera;
	public GameObject scrollerItemParent;
	public PrefabProxy masterProxy;

	public float scrollItemOffsetScale = 1.3f;
	/// <summary>
	/// Divides a panel's width to get the info label font size; a 640-wide panel gives (int)(640 /
	/// 21.33) = 30.
	/// </summary>
	private float fontSizeDividend = 21.33f;
	
	private int itemCount = 8;
	private Vector2 buttonOffset;
	private Dictionary<int, Gacha> gachas;

	public override void Awake() 
	{
		base.Awake ();	
		Singleton<StartupManager>.Instance.Callback (() => {
			SessionReadyCallback();
		});
	}
	
	protected void SessionReadyCallback()
	{
		if(Singleton<DataModelManager>.Instance.DataModel.Gachas == null)
		{
			StandardPopupDataModel dm =  StandardPopupDataModel.Ok("상점데이터 응답 지연","잠시 후 재시도해주세요", StandardPopupDataModel.StandarPopupType.Normal);
			PopupManager.Show(dm);
			return;
		}
		
		UpdateUI();
	}

	void Start()
	{
		PersistentSceneObjects persistantObjs = GetComponent<PersistentSceneObjects>();
		TopHUDController hud = persistantObjs.GetPersistentObjectComponent<TopHUDController>();
		hud.heading.text = "스페이스 브릿지";
		hud.subHeading.text = string.Empty;
		hud.heading.color = new Color(1,1,1);
	}
	
	void UpdateUI()
	{
		SyncData();
		PopulateStoreList();
	}

	private void PopulateStoreList()
	{
		if(itemCount > 0)
		{
			GameObject firstItem = null;
			GameObject lastItem = null;
			
			Vector3 posInScrollView = new Vector3(0, 0, 0);
			
			List<Gacha> sortedGachaList = SortGachasByDisplayOrder();
			
			for(int i=0; i<sortedGachaList.Count; i++)
			{	
        		if (sortedGachaList[i].StartAt == null) {
        			sortedGachaList[i].StartAt = string.Empty;
        		}
				if (sortedGachaList[i].EndAt == null) {
					sortedGachaList[i].EndAt = string.Empty;
				}
				if(!GachaHelper.IsTimeRangeValid(sortedGachaList[i].StartAt.Replace("\"", " "), sortedGachaList[i].EndAt.Replace("\"", " "))) {
					Debug.Log("gacha id " + sortedGachaList[i].GachaId + " is not displaying according to time limit");
					continue;	
				}
				
				lastItem = CreateScrollButtonWithDefaultsAtPosition(gachaTypePanelPrefab, posInScrollView);
				// The first panel shown is shifted right by half its width, and later positions
				// continue from that shifted point.
				if(firstItem == null)
				{
					firstItem = lastItem;
					posInScrollView = lastItem.transform.localPosition;
					posInScrollView.x += lastItem.GetComponentInChildren<UIWidget>().width/2;
					lastItem.transform.localPosition = posInScrollView;
				}
				
				int itemWidth = lastItem.GetComponentInChildren<UIWidget>().width;
				// Each next panel is placed the current panel's width times scrollItemOffsetScale
				// further right; a 200-wide panel at scale 1.3 moves the next one 260 units.
				buttonOffset.x = itemWidth * scrollItemOffsetScale;
				posInScrollView.x +=  buttonOffset.x;
				
				UILabel[] labels = lastItem.GetComponentsInChildren<UILabel>();
				for(int j=0; j<labels.Length; j++)
				{
					if(labels[j].name == "NameLabel") {
						labels[j].text = sortedGachaList[i].Name;
					} else if(labels[j].name == "InfoLabel") {
						labels[j].text = sortedGachaList[i].Description;
						labels[j].fontSize = (int)(lastItem.GetComponentInChildren<UIWidget>().width/fontSizeDividend);
					}
				}
				
				DisplayCountDown(sortedGachaList[i], lastItem.transform.Find("GachaTypePanel01/TimeLeft").gameObject);

				GachaTypeButtonController buttonController = lastItem.GetComponentInChildren<GachaTypeButtonController>();
				buttonController.gachaTypeId = sortedGachaList[i].GachaId;
				buttonController.masterProxy = masterProxy;
				buttonController.ShowImage(sortedGachaList[i]);
			}
		
			// offscreen scroller hack
			if(firstItem != null && lastItem != null)
			{
				// Spans the distance between the first and last panel positions plus one panel
				// width; with panels at x 100 and 620, each 200 wide, the width is 720.
				contentBoundry.width = (int) Mathf.Abs(firstItem.transform.localPosition.x - lastItem.transform.localPosition.x) + lastItem.GetComponentInChildren<UIWidget>().width;
				contentBoundry.transform.position = (firstItem.transform.position + lastItem.transform.position)/2;

			}
		}
	}
	
	private List<Gacha> SortGachasByDisplayOrder() {
		List<Gacha> sortedGachas = LanguageExtensions.ToList<int, Gacha>(gachas.Values);
		sortedGachas.Sort((currentValue, nextValue) => {
			return currentValue.DisplayOrder.CompareTo(nextValue.DisplayOrder);
		});
		return sortedGachas;
	}

	private void DisplayCountDown(Gacha gacha, GameObject timeLeftObj)
	{
		if(timeLeftObj == null) {
			return;
		}
		if(gacha.CountDown == 0) {
			timeLeftObj.SetActive(false);
		} else {
			timeLeftObj.SetActive(true);
			timeLeftObj.GetComponentInChildren<UILabel>().text = GetTimeLeft(gacha.EndAt.Replace("\"", " "), TimeUtility.ServerDateTime.ToString());
		}
	}
	
	/// <summary>
	/// Reports whole days and leftover hours between the parsed end time and the server time, or an
	/// empty string when the end is empty or either date fails to parse.
	/// </summary>
	private string GetTimeLeft(string endAt, string now)
	{
		if (endAt != string.Empty) {
			DateTime endTime, nowTime;
			if(DateTime.TryParse(endAt, out endTime) && DateTime.TryParse(now, out nowTime))
			{
				TimeSpan timeLeft = endTime - nowTime;
				return string.Format("{0}일 {1}시간 남았습니다", timeLeft.Days.ToString(), timeLeft.Hours.ToString());
			}
			else
			{
				Log.Warning("Gacha dates are not in right formats");
			}
		}
		return string.Empty;
	}
	
	private GameObject CreateScrollButtonWithDefaultsAtPosition(GameObject prefab, Vector3 localPos)
	{
		GameObject gachaTypePanel = (GameObject)GameObject.Instantiate(prefab);
		UIDragCamera draggableScroll = gachaTypePanel.GetComponentInChildren<UIDragCamera>();
		
		gachaTypePanel.transform.parent = scrollerItemParent.transform;
		gachaTypePanel.transform.localScale = new Vector3(1,1,1);
		gachaTypePanel.transform.localPosition = localPos;
		// Each panel is stretched to the viewport's height, which is the vertical distance between
		// its top-left and bottom-right markers.
		gachaTypePanel.GetComponentInChildren<UIWidget>().height = (int) Mathf.Abs(viewPort.topLeft.localPosition.y - viewPort.bottomRight.localPosition.y); 
		draggableScroll.draggableCamera = draggableCamera;	
		return gachaTypePanel;
	}
	
	private void SyncData()
	{
		//count number of gachas to show
		gachas = Singleton<DataModelManager>.Instance.DataModel.Gachas;
		// Every gacha counts here, including ones the time check later skips.
		itemCount = gachas.Count;
	}
}
