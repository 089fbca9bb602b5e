/*
 * Fills a promotional popup from the data model's promo list. Entries found by name turn on a big
 * button, two promo buttons and a remote image, and each button carries a link that opens on
 * press. UpdateData sets the link fields and enabled flags, then EnableButtons shows or hides each
 * object by those flags, so a missing or disabled entry leaves its object hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PromoPopupController : PopupController
{
    public GameObject bigButton;
    public GameObject bigImage;
    public GameObject promoButton1;
    public GameObject promoButton2;
    public UILabel titleLabel;
    public TweenAlpha loadingIcon;

    string bigButtonUrl;
    string promoButton1Url;
    string promoButton2Url;
    bool bigButtonEnabled = false;
    bool promoButton1Enabled = false;
    bool promoButton2Enabled = false;
    bool bigImageEnabled = false;
    List<ThriftDataModel.Promo> promos;

    public void Awake()
    {
        base.Awake();

        UpdateUI();
    }

    public void OnCloseButton()
    {
        Close();
    }

    public virtual void Update()
    {
        // ignore input if our UI has not been disabled
        if (UICamera.IsBlockingInput())
            return;
    }

    protected void UpdateUI()
    {
        promos = DataModelManager.Instance.DataModel.Promos;

        // With no promo list, every flag stays false and all four objects are hidden.
        if (promos == null)
        {
            Debug.LogWarning("Promo screen: data model loading fail.");
        }
        else
        {
            UpdateData();
        }
        EnableButtons();
    }

    private void UpdateData()
    {
        // Find returns null when no promo has that name. Each block below checks for null and for
        // Enable above zero.
        ThriftDataModel.Promo popupMovie = promos.Find((x) => x.Name == "movie");
        ThriftDataModel.Promo popupTicket = promos.Find((x) => x.Name == "ticket");
        ThriftDataModel.Promo popupPreOrder = promos.Find((x) => x.Name == "preOrder");
        ThriftDataModel.Promo popupImage = promos.Find((x) => x.Name == "image");

        //movie button
        if (popupMovie != null && popupMovie.Enable > 0)
        {
            bigButtonUrl = popupMovie.LinkUrl;
            titleLabel.text = popupMovie.DisplayName;
            bigButtonEnabled = true;
        }

        //ticket button
        if (popupTicket != null && popupTicket.Enable > 0)
        {
            promoButton1Url = popupTicket.LinkUrl;
            promoButton1.GetComponentInChildren<UILabel>().text = popupTicket.DisplayName;
            promoButton1Enabled = true;
        }

        //preOrder button
        if (popupPreOrder != null && popupPreOrder.Enable > 0)
        {
            promoButton2Url = popupPreOrder.LinkUrl;
            promoButton2.GetComponentInChildren<UILabel>().text = popupPreOrder.DisplayName;
            promoButton2Enabled = true;
        }

        //image
        if (popupImage != null && popupImage.Enable > 0)
        {
            bigImageEnabled = true;
            StartCoroutine(ShowImage(popupImage.LinkUrl));
        }
    }

    private void EnableButtons()
    {
        bigButton.SetActive(bigButtonEnabled);
        bigImage.SetActive(bigImageEnabled);
        promoButton1.SetActive(promoButton1Enabled);
        promoButton2.SetActive(promoButton2Enabled);

        // A lone promo button moves to local x 0. With both or neither shown, the positions stay
        // as placed.
        if ((promoButton1Enabled) && (!promoButton2Enabled))
        {
            promoButton1.transform.localPosition = new Vector3(0, promoButton1.transform.localPosition.y, 0);
        }
        else if ((!promoButton1Enabled) && (promoButton2Enabled))
        {
            promoButton2.transform.localPosition = new Vector3(0, promoButton2.transform.localPosition.y, 0);
        }
    }

    public void OnBigButton()
    {
        Application.OpenURL(bigButtonUrl);
    }

    public void OnPromoButton1()
    {
        Application.OpenURL(promoButton1Url);
    }

    public void OnPromoButton2()
    {
        Application.OpenURL(promoButton2Url);
    }

    private IEnumerator ShowImage(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.texture != null)
        {
            loadingIcon.gameObject.SetActive(false);
            bigImage.GetComponentInChildren<UITexture>().mainTexture = www.texture;
        }
    }
}
