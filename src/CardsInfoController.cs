/*
 * Steps through every Card.Type value as a wrapping carousel. For each type it shows the
 * description, the preview, a flash and a 1-based position counter.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;

public class CardsInfoController : MonoBehaviour
{
	public TextMeshProUGUI CardCounter;
	public TextMeshProUGUI CardDescription;
	public GameObject DescriptionContent;
	public CardPreview CardPreview;
	public FlashImage CardFlash;

	public Card.Type CurrentlyDisplayed;

	public void Refresh()
	{
		CardSetup(CurrentlyDisplayed);
		CounterRefresh();
	}

	public void CardNext()
	{
		var idx = (int) CurrentlyDisplayed;

		idx += 1;
		// Going past the last index wraps to 0, and CardPrev wraps from 0 to the last index.
		if (idx >= Enum.GetValues(typeof(Card.Type)).Length) idx = 0;

		CurrentlyDisplayed = (Card.Type) idx;

		Refresh();
	}

	public void CardPrev()
	{
		var idx = (int) CurrentlyDisplayed;

		idx -= 1;
		if (idx < 0) idx = Enum.GetValues(typeof(Card.Type)).Length - 1;

		CurrentlyDisplayed = (Card.Type) idx;

		Refresh();
	}

	public void DescriptionToggle()
	{
		// The toggle reads activeInHierarchy, so content under an inactive parent counts as hidden
		// and gets switched on.
		DescriptionContent.SetActive(!DescriptionContent.activeInHierarchy);
	}

	private void CardSetup(Card.Type cardType)
	{
		CardDescription.text = TextUtils.Parse(CardsConfig.instance.GetAssetsInfo(cardType).Description);
		CardPreview.Setup(cardType);
		CardFlash.FlashRaw();
	}

	private void CounterRefresh()
	{
		var idx = (int) CurrentlyDisplayed;
		// The counter is 1-based: index 2 of 5 types reads "3 / 5".
		idx += 1;

		CardCounter.text = idx.ToString() + " / " + Enum.GetValues(typeof(Card.Type)).Length;
	}

    private void OnEnable()
    {
    }
}
