/*
 * Shows a tooltip panel for a card type: Show fills the title term, suit icon, picture, parsed
 * rule text and score from CardsConfig, then activates the panel, and while an anchor object is
 * set, Update moves the panel onto that anchor every frame. Hide clears the anchor and deactivates
 * the panel, and Awake calls Hide so the panel starts inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BuildingDetails : MonoBehaviour {

    public Image         suit;
    public GameObject    title;
    public GameObject    rule;
    public TextMeshProUGUI scoreCounter;
    public Image         Picture;

    private GameObject   anchor;

    // public methods
    public void Show(Card.Type type, GameObject anchor)
    {
        this.anchor = anchor;
        if(anchor != null) {
            gameObject.transform.position = anchor.transform.position;
        }
        Setup(type);
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        anchor = null;
        gameObject.SetActive(false);
    }

    // Unity "inherits"
    void Awake() {
        Hide();
    }
    void Update() {
        if(anchor != null) {
            gameObject.transform.position = anchor.transform.position;
        }
    }
    
    // private methods
    void Setup(Card.Type type) {
        title.GetComponent<I2.Loc.Localize>().SetTerm(CardsConfig.instance.GetAssetsInfo(type).Title);
        suit.sprite = CardsConfig.instance.GetLogSuit(Card.GetSuit(type));
        Picture.sprite = CardsConfig.instance.GetAssetsInfo(type).TooltipPicture;
        I2.Loc.LocalizedString ruleTerm = CardsConfig.instance.GetAssetsInfo(type).Rule;
        rule.GetComponent<TextMeshProUGUI>().text = TextUtils.Parse(ruleTerm);

        int score = Card.GetScore(type);
        // A score of 0 or below leaves the counter empty; a score of 3 gives "3" followed by the
        // points tag.
        scoreCounter.text = (score > 0 ? score.ToString() + GlobalConfig.Instance.TagPoints : string.Empty);
    }
}
