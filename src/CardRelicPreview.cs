/*
 * Shows the given card's face and avatar layout at the default sorting order, or hides the object
 * when the card is null. Deactivate clears the card only if the object is active in the hierarchy.
 */
using UnityEngine;

public class CardRelicPreview : MonoBehaviour
{
    public Card Card { get; private set; }

    public SpriteRenderer CardFace;
    public CardAvatarLayout CardLayout;
    public int OrderInLayerDefault = 2;

    public void Activate(Card card)
    {
        Card = card;

        if (card != null)
        {
            CardFace.sprite = CardsConfig.instance.GetAssetsInfo(card.type).Face;
            CardFace.sortingOrder = OrderInLayerDefault;

            CardLayout.Setup(card, OrderInLayerDefault);
            CardLayout.BackToHandBegin();
            CardLayout.BackToHand();

            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void Deactivate()
    {
        // If the object is already inactive, Card keeps its previous value.
        if (gameObject.activeInHierarchy)
        {
            Card = null;
            gameObject.SetActive(false);
        }
    }
}
