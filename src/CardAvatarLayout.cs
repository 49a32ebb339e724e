/*
 * Lays out and re-sorts the visual parts of one card sprite: its title, rule and points texts,
 * their background frames, shadow, outline, dark face and back face. Setup fills localized texts,
 * sorting orders and colors, and sizes the rule frame to the text. Pickup and BackToHand move
 * every part between two sorting layers, with MovingStart and BackToHandBegin toggling the outline
 * on its own. Each sorting order is a fixed offset from one base order, so the parts keep their
 * stacking within the card whatever base is given.
 */
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;

public class CardAvatarLayout : MonoBehaviour
{
    public string handLayerName;
    public string pickedLayerName;
    public float ruleWidthMaxNoSuit;
    public float ruleWidthMaxSuit;

    /// <summary>
    /// Offsets above the base order: for base 10, back face 10, rule frame 11, points frame 12,
    /// texts 13, dark face 18.
    /// </summary>
    public int darkFaceSortingOffset        = 8;
    public int textsSortingOffset           = 3;
    public int pointsBackgroundSortingOffset= 2;
    public int ruleFrameSortingOffset       = 1;

    public const float ruleFrameMargin      = 38f;

    public const float RuleTextLeftMarginWithSuit    = 140f;
    public const float RuleTextRightMargin           = -2f;
    public const float RuleTextWidthMax              = 414f;

    public Transform rulePositionNoScore;
    public Transform rulePositionScore;
    
    public GameObject title;
    public GameObject rule;
    public GameObject points;

    public GameObject ruleBackground;
    public GameObject pointsBackground;

    public GameObject DarkFace;
    public Color DarkFaceColorDefault;

    public GameObject BackFace;

    public CardShadow Shadow;
    public CardShadow Outline;

    public bool IsLocked { get; private set; }

    public void Setup(Card card, int orderInLayer)
    {
        // Only the None suit counts as suitless; it widens the text area and selects the narrower
        // or wider frame limit.
        bool isSuit = (card.suit != Card.Suit.None);
        
        title.GetComponent<Localize>().SetTerm(CardsConfig.instance.GetAssetsInfo(card.type).Title);
        LocalizedString ruleTerm = CardsConfig.instance.GetAssetsInfo(card.type).Rule;
        // The text must be set before RuleBarAdjust, which measures its preferred width.
        rule.GetComponent<TextMeshPro>().text = TextUtils.Parse( ruleTerm );

        if (DarkFace != null) {
            // Hidden before ColorDefault runs, so its color comes from the explicit reset there
            // rather than the child loop.
            DarkFace.SetActive(false);
        }
        
        ChangeOrderInLayer(orderInLayer);

        bool hasPoints = (card.GetScore() > 0);
        // Example: a Molehill card shows "8" followed by the configured points tag; a zero score
        // shows an empty string and hides the points frame.
        points.GetComponent<TextMeshPro>().text = hasPoints ? card.GetScore().ToString() + GlobalConfig.Instance.TagPoints : string.Empty;
        pointsBackground.SetActive(hasPoints);
        RuleBarAdjust(hasPoints, isSuit);
        // Runs last so every child color, including alpha faded by Fade, is back to opaque white.
        ColorDefault();
    }

    public void SetLocked(bool isLocked)
    {
        IsLocked = isLocked;
        if ( DarkFace != null )
        {
            // The dark face's sorting order is highest, so when shown it covers the texts of the
            // same card.
            DarkFace.SetActive(isLocked);       
        }
    }

    public void Pickup()
    {
        TMPSortingLayerChange(rule, pickedLayerName);
        TMPSortingLayerChange(title, pickedLayerName);
        TMPSortingLayerChange(points, pickedLayerName);

        ruleBackground.GetComponent<SpriteRenderer>().sortingLayerName = pickedLayerName;
        pointsBackground.GetComponent<SpriteRenderer>().sortingLayerName = pickedLayerName;

        if (Shadow != null)
        {
            Shadow.SetSortingLayer(pickedLayerName);
            // Shadow and outline are hidden while the card is held; MovingStart shows the outline
            // again.
            Shadow.Hide();
        }

        if (Outline != null)
        {
            Outline.SetSortingLayer(pickedLayerName);
            Outline.Hide();
        }

        if (BackFace != null)
        {
            BackFace.GetComponent<SpriteRenderer>().sortingLayerName = pickedLayerName;
        }
    }

    /// <summary>
    /// Start of the way back to the hand: the moving outline goes off.
    /// </summary>
    public void BackToHandBegin()
    {
        if (Outline != null)
        {
            Outline.Hide();
        }
    }

    public void BackToHand()
    {
        TMPSortingLayerChange(rule, handLayerName);
        TMPSortingLayerChange(title, handLayerName);
        TMPSortingLayerChange(points, handLayerName);

        ruleBackground.GetComponent<SpriteRenderer>().sortingLayerName = handLayerName;
        pointsBackground.GetComponent<SpriteRenderer>().sortingLayerName = handLayerName;

        if (Shadow != null)
        {
            Shadow.SetSortingLayer(handLayerName);
            // Restores the shadow hidden by Pickup; the outline stays hidden until the next
            // MovingStart.
            Shadow.Show();
        }

        if (Outline != null)
        {
            Outline.SetSortingLayer(handLayerName);
            Outline.Hide();
        }

        if (BackFace != null)
        {
            BackFace.GetComponent<SpriteRenderer>().sortingLayerName = handLayerName;
        }
    }
    
    public void MovingStart()
    {
        if (Outline != null)
        {
            Outline.Show();
        }
    }
    
    public void ChangeOrderInLayer(int orderInLayer)
    {
        // Example with base 5: all three texts get 8, and each text's first submesh gets 8 + 3 + 1
        // = 12 in TMPSortingOrderChange.
        TMPSortingOrderChange(title, orderInLayer + textsSortingOffset);
        TMPSortingOrderChange(rule, orderInLayer + textsSortingOffset);
        TMPSortingOrderChange(points, orderInLayer + textsSortingOffset);

        ruleBackground.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer + ruleFrameSortingOffset;
        pointsBackground.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer + pointsBackgroundSortingOffset;
        
        if (Shadow != null)
        {
            // Shadow and outline receive the raw base and apply their own offsets.
            Shadow.ChangeOrderInLayer(orderInLayer);
        }

        if (Outline != null)
        {
            Outline.ChangeOrderInLayer(orderInLayer);
        }

        if (DarkFace != null)
        {
            DarkFace.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer + darkFaceSortingOffset;
        }

        if (BackFace != null)
        {
            BackFace.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer;
        }
    }
    
    /// <summary>
    /// Tweens only to alpha 0 and never back; colors return only through ColorDefault in Setup.
    /// </summary>
    public void Fade(float duration, float delay, Ease ease)
    {
        // GetComponentsInChildren skips inactive objects, so a hidden dark face or points frame is
        // not faded.
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sprite in sprites)
        {
            sprite.DOFade(0f, duration).SetDelay(delay).SetEase(ease);
        }

        TextMeshPro[] texts = GetComponentsInChildren<TextMeshPro>();
        foreach (TextMeshPro text in texts)
        {
            text.DOFade(0f, duration).SetDelay(delay).SetEase(ease);
        }
    }

    void ColorDefault()
    {
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sprite in sprites)
        {
            sprite.color = Color.white;
        }

        if (DarkFace != null)
        {
            DarkFace.GetComponent<SpriteRenderer>().color = DarkFaceColorDefault;
        }

        TextMeshPro[] texts = GetComponentsInChildren<TextMeshPro>();
        foreach (TextMeshPro text in texts)
        {
            text.color = Color.white;
        }
    }
    
    /// <summary>
    /// Places the rule text for the scored or unscored layout, then sizes the frame from the text's
    /// left edge to the frame's own x position plus a margin.
    /// </summary>
    void RuleBarAdjust(bool isScore, bool isSuit)
    {
        float offsetSuit = isSuit ? RuleTextLeftMarginWithSuit : 0f;
        
        if (isScore)
        {
            rule.transform.position = rulePositionScore.position;
        }
        else
        {
            rule.transform.position = rulePositionNoScore.position;
        }
        
        Vector2 ruleBackgroundSize = ruleBackground.GetComponent<SpriteRenderer>().size;
        ruleBackground.GetComponent<SpriteRenderer>().size = ruleBackgroundSize;

        TextMeshPro ruleText = rule.GetComponent<TextMeshPro>();
        // Example with a suit: the width cap is 414 - 140 = 274, so a text preferring 300 counts
        // as 274 wide.
        float textWidth = Mathf.Min(ruleText.preferredWidth, RuleTextWidthMax - offsetSuit);
        
        // Read after the text has been moved above, so the frame follows the chosen layout.
        float textPosition = rule.transform.localPosition.x;
        float textLeftX = textPosition - textWidth;
        // Example: text at x 0, width 274 and frame at x 0 give 274, plus the 38 margin is 312,
        // then capped at ruleWidthMaxSuit.
        float ruleFrameWidth = ruleBackground.transform.localPosition.x - textLeftX;
        ruleFrameWidth += ruleFrameMargin;
        float ruleWidthMax = isSuit ? ruleWidthMaxSuit : ruleWidthMaxNoSuit;
        ruleBackgroundSize.x = Mathf.Min(ruleFrameWidth, ruleWidthMax);
        ruleBackground.GetComponent<SpriteRenderer>().size = ruleBackgroundSize;

        // The left margin leaves room for the suit area; without a suit it is 0.
        rule.GetComponent<TextMeshPro>().margin = new Vector4(offsetSuit, 0, RuleTextRightMargin, 0);
    }

    void TMPSortingLayerChange(GameObject textObject, string sortingLayerName)
    {
        textObject.GetComponent<TextMeshPro>().sortingLayerID = SortingLayer.NameToID(sortingLayerName);
        // Only the first submesh found is updated; further submeshes keep their old layer.
        TMP_SubMesh mesh = textObject.GetComponentInChildren<TMP_SubMesh>();
        if (mesh != null)
        {
            mesh.renderer.sortingLayerID = SortingLayer.NameToID(sortingLayerName);
        }
    }
    
    void TMPSortingOrderChange(GameObject textObject, int orderInLayer)
    {
        textObject.GetComponent<TextMeshPro>().sortingOrder = orderInLayer;
        TMP_SubMesh mesh = textObject.GetComponentInChildren<TMP_SubMesh>();
        if (mesh != null)
        {
            // The submesh sits above its parent text: parent order plus textsSortingOffset again
            // plus one.
            mesh.renderer.sortingOrder = orderInLayer + textsSortingOffset + 1;
        }
    }
}
