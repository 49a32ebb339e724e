using System;
using System.Collections;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// XP step of the game summary: shows the earned XP, then fills the level bar, XP text and title
/// from the old XP to the profile's new XP, with the level-up sign once a new level is reached.
/// </summary>
public class ProgressSummary : MonoBehaviour
{
    public Slider Progression;
    public TextMeshProUGUI XpCurrentTxt;
    public TextMeshProUGUI XpEarnedTxt;
    public Localize Title;
    public GameObject LevelUpInfo;
    public float FillDelay = 0.5f;
    public float FillTime = 1.0f;

    public void Activate(Profile profile, int oldXp, int earnedXp, int oldLevel)
    {
        XpEarnedTxt.text = GlobalConfig.Instance.TagXp + "+" + earnedXp;
        XpShow(oldXp, oldLevel);

        gameObject.SetActive(true);
        GetComponent<PanelScroller>().Show();
        StartCoroutine(Fill(oldXp, profile.Xp, oldLevel));
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public void Hide(Action onHidden)
    {
        GetComponent<PanelScroller>().Hide(() =>
        {
            Deactivate();
            onHidden();
        });
    }

    private IEnumerator Fill(int oldXp, int newXp, int oldLevel)
    {
        yield return new WaitForSeconds(FillDelay);

        for (float time = 0.0f; time < FillTime; time += Time.deltaTime)
        {
            XpShow(oldXp + (int)((newXp - oldXp) * time / FillTime), oldLevel);
            yield return null;
        }

        XpShow(newXp, oldLevel);
    }

    private void XpShow(int xp, int oldLevel)
    {
        LevelsTitlesConfig titles = ProfilesManager.Instance.Titles;
        int level = titles.GetLevel(xp);

        Progression.value = titles.LevelProgressionCalculate(xp);
        XpCurrentTxt.text = titles.LevelProgressionTextGenerate(xp);
        Title.SetTerm(titles.TitleTerm(level));
        LevelUpInfo.SetActive(level > oldLevel);
    }
}
