/*
 * Fills a quest card from a QuestSlot. A negative Id marks an empty slot: it hides the quest
 * fields and shows the no-quest label instead.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class QuestDisplay : MonoBehaviour
{
	public Image Gfx;
	public TextMeshProUGUI Description;
	public TextMeshProUGUI NoQuestInfo;
	public QuestProgressBar progress;

	public TextMeshProUGUI rewardValue;

	// Activate this display, show it on screen
	public void Activate(QuestSlot quest)
	{
		// Setup runs before the object is shown, so the card never appears with stale content.
		Setup(quest);
		gameObject.SetActive(true);
	}

	// Hide this player quest display
	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public void Setup(QuestSlot quest)
	{
		bool hasQuest = quest.Id >= 0;

		if (hasQuest)
		{
			QuestInfo.LevelInformation info = QuestsConfig.Instance.GetQuestLevelInfo(quest.PoolTag, quest.Id, quest.Level);
			Gfx.sprite = info.Gfx;
			Description.text = TextUtils.Parse(info.DescriptionTerm);
			// Example: with the active player at level 2 and a RewardGold of 10, the text is the
			// coin tag followed by 30.
			rewardValue.text = GlobalConfig.Instance.TagCoin + info.CalculateReward(ProfilesManager.Instance.ActivePlayerProfile.Level);
			progress.SetProgress(quest.Progress, quest.ProgressMax);
		}

		// Fields set for an earlier quest stay assigned on an empty slot; they are only hidden.
		Gfx.gameObject.SetActive(hasQuest);
		Description.gameObject.SetActive(hasQuest);
		rewardValue.gameObject.SetActive(hasQuest);
		progress.gameObject.SetActive(hasQuest);
		NoQuestInfo.gameObject.SetActive(!hasQuest);
	}
}
