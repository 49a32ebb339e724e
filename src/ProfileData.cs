/*
 * Data for one profile that the save system writes and reads: appearance ids, level, XP, gold,
 * quest and stats data, and four id lists. Together the lists give each portrait and frame a
 * status. An id in the owned list is Owned, an id in the unlocked list is Unlocked, and anything
 * else is Locked. Profile reads these lists through the status methods and changes them through
 * the own and unlock methods.
 */
using System.Collections.Generic;

public class ProfileData
{
    public string Nick = string.Empty;
    public int PortraitId;
    public int FrameId;
    public int Level;
    public int Xp;
    public int Gold;
    public ProfileQuestsData QuestsData;
    public ProfileStatsData Stats;

    public List<int> portraitUnlockedIds = new List<int>();
    public List<int> portraitOwnedIds = new List<int>();
    public List<int> frameUnlockedIds = new List<int>();
    public List<int> frameOwnedIds = new List<int>();
    
    /// <summary>
    /// Owned is checked first, so an id found in both lists reports Owned.
    /// </summary>
    public ProfileItemStatus FrameStatus(ProfileItem frame)
    {
        if(frameOwnedIds.Contains(frame.Id))
        {
            return ProfileItemStatus.Owned;
        }

        if(frameUnlockedIds.Contains(frame.Id))
        {
            return  ProfileItemStatus.Unlocked;
        }

        return ProfileItemStatus.Locked;
    }

    public void FrameOwn(ProfileItem frame)
    {
        // Remove does nothing for an id that is absent, so a locked item can become owned
        // directly.
        frameUnlockedIds.Remove(frame.Id);
        frameOwnedIds.Add(frame.Id);
    }

    public ProfileItemStatus PortraitStatus(ProfileItem portrait)
    {
        if (portraitOwnedIds.Contains(portrait.Id))
        {
            return ProfileItemStatus.Owned;
        }

        if (portraitUnlockedIds.Contains(portrait.Id))
        {
            return ProfileItemStatus.Unlocked;
        }

        return ProfileItemStatus.Locked;
    }

    public void PortraitOwn(ProfileItem portrait)
    {
        portraitUnlockedIds.Remove(portrait.Id);
        portraitOwnedIds.Add(portrait.Id);
    }

    public void PortraitUnlock(ProfileItem portrait)
    {
        // The check keeps the unlocked list free of repeated ids.
        if (!portraitUnlockedIds.Contains(portrait.Id))
        {
            portraitUnlockedIds.Add(portrait.Id);
        }
    }

    public void QuestsResetToDefault(bool isQuestingEnabled)
    {
        if(isQuestingEnabled)
        {
            QuestsData = new ProfileQuestsData();
            QuestsData.GenerateDefault();
        }
        else
        {
            // QuestsData stays null when questing is off, so code reading slots must allow for
            // that.
            QuestsData = null;
        }
    }

    public void StatsResetToDefault(Profile[] possibleOpponents)
    {
        Stats = new ProfileStatsData();
        Stats.GenerateDefault(possibleOpponents);
    }

    /// <summary>
    /// Clears all four lists and rebuilds them from the default statuses. Locked, Unobtainable or
    /// any other status adds nothing, so those items report Locked.
    /// </summary>
    public void InventoryResetToDefault(List<ProfileItem> portraitsDefault, List<ProfileItem> framesDefault)
    {
        portraitUnlockedIds.Clear();
        portraitOwnedIds.Clear();
        frameUnlockedIds.Clear();
        frameOwnedIds.Clear();

        foreach (var portrait in portraitsDefault) 
        {
            switch (portrait.StatusDefault)
            {
                case ProfileItemStatus.Owned: portraitOwnedIds.Add(portrait.Id); break;
                case ProfileItemStatus.Unlocked: portraitUnlockedIds.Add(portrait.Id); break;
                default: break;
            }
        }

        foreach (var frame in framesDefault)
        {
            switch (frame.StatusDefault)
            {
                case ProfileItemStatus.Owned: frameOwnedIds.Add(frame.Id); break;
                case ProfileItemStatus.Unlocked: frameUnlockedIds.Add(frame.Id); break;
                default: break;
            }
        }
    }
}
