/*
 * Previews one card type. Setup loads that type's face sprite from CardsConfig and lays out a new
 * Card of it, and Awake hides the preview until it is activated.
 */
using UnityEngine;

public class CardPreview : MonoBehaviour {
	public CardAvatarLayout CardAvatarLayout;
	public SpriteRenderer CardSprite;
	public Card.Type DefaultCardType;
	[Header("Currently visible card")]
	public Card.Type CurrentPreviewCardType;


	public void ActivateWithDefaultCard() {
		// Setup runs before Activate, so the card is filled in before it shows.
		Setup(DefaultCardType);
		Activate();
	}

	public void Activate() {
		gameObject.SetActive(true);
	}

	public void Deactivate() {
		gameObject.SetActive(false);
	}

	public void Setup(Card.Type cardType) {
		CurrentPreviewCardType = cardType;
		CardSprite.sprite = CardsConfig.instance.GetAssetsInfo(CurrentPreviewCardType).Face;
		CardAvatarLayout.Setup(new Card(CurrentPreviewCardType), 0);
	}

	void Awake() {
		gameObject.SetActive(false);
	}
}
