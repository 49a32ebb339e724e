using System;

/// <summary>
/// Moves the quests of a player's profile at game events, found by the slot's pool and quest id.
/// A rule returns the progress to add: 0 is none and -1 completes the quest at once. Single quests
/// are done in one event, and where they need a number it is the level's ProgressMax; Gather
/// quests add up to ProgressMax over games. Quests move only for a profile that quests, against
/// an opponent that allows it.
/// </summary>
public static class QuestTester
{
    public static void OnCardPlayed(PlayerController player, Profile opponentProfile, Card lastPlayed)
    {
        Test(player.profile, opponentProfile, slot => CardPlayedRule(slot, Card.GetSuit(lastPlayed.type)));
    }

    public static void OnRoundEnded(PlayerController player, Profile opponentProfile, int round)
    {
        Test(player.profile, opponentProfile, slot => RoundEndedRule(slot, player.Data.ScoreForRound[round]));
    }

    public static void OnGameEnded(PlayerController player, Profile opponentProfile, bool isWinner)
    {
        Test(player.profile, opponentProfile, slot => GameEndedRule(slot, player.GetScoreTotal(), isWinner));
    }

    #region Core

    static void Test(Profile profile, Profile opponentProfile, Func<QuestSlot, int> rule)
    {
        if (!profile.IsQuesting || !opponentProfile.IsQustingAgainstThisPlayerEnabled)
            return;

        foreach (QuestSlot slot in profile.QuestSlots)
        {
            int progress = rule(slot);

            // A finished quest does not move again, so it is notified once. Steps short of the
            // goal are notified only for quests that show their progress.
            if (progress != 0 && slot.DoProgress(progress)
                && (slot.IsCompleted || QuestsConfig.Instance.GetPool(slot.PoolTag).GetQuestInfo(slot.Id).IsProgressVisible))
            {
                NotificationsController.Instance.NotifyQuest(slot);
            }
        }
    }
    #endregion


    #region Rules

    static int CardPlayedRule(QuestSlot slot, Card.Suit suit)
    {
        if (slot.PoolTag == QuestsPoolTag.Gather)
        {
            switch (slot.Id)
            {
                case 0: return 1;                                           // Build buildings
                case 1: return suit == Card.Suit.Palace ? 1 : 0;            // Build Palace buildings
                case 2: return suit == Card.Suit.Library ? 1 : 0;           // Build Library buildings
                case 3: return suit == Card.Suit.Garden ? 1 : 0;            // Build Garden buildings
                case 4: return suit == Card.Suit.Temple ? 1 : 0;            // Build Temple buildings
                case 5: return suit == Card.Suit.Stronghold ? 1 : 0;        // Build Stronghold buildings
            }
        }

        return 0;
    }

    static int RoundEndedRule(QuestSlot slot, int roundScore)
    {
        if (slot.PoolTag == QuestsPoolTag.Single && slot.Id == 1)
            return roundScore >= slot.ProgressMax ? -1 : 0;                 // Score that much in one round

        if (slot.PoolTag == QuestsPoolTag.Gather && slot.Id == 6)
            return roundScore;                                              // Score points in total

        return 0;
    }

    static int GameEndedRule(QuestSlot slot, int gameScore, bool isWinner)
    {
        if (slot.PoolTag == QuestsPoolTag.Single)
        {
            switch (slot.Id)
            {
                case 0: return isWinner ? -1 : 0;                           // Win a game
                case 2: return gameScore >= slot.ProgressMax ? -1 : 0;      // Score that much in one game
            }
        }

        if (slot.PoolTag == QuestsPoolTag.Gather && slot.Id == 7)
            return isWinner ? 1 : 0;                                        // Win games

        return 0;
    }
    #endregion
}
