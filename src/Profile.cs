/*
 * Owns one player or AI profile. In Awake it builds default data, swaps in a save when one reads,
 * and links quest slots to saving. The public methods change the ProfileData, raise
 * OnProfileDataChanged and write the save for persisted profiles. The flash events mark a newly
 * chosen frame or portrait. Default data, titles and item lookups all go through
 * ProfilesManager.Instance, so that manager must exist before Awake runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Profile : MonoBehaviour
{
    /// <summary>
    /// False for a persisted profile until a save reads or CreateBlank runs. Non-persisted profiles
    /// are created from Awake on.
    /// </summary>
    public bool IsCreated { get; private set; }

    public int Id
    {
        get
        {
            return id;
        }
    }

    public bool IsAI
    {
        get
        {
            return isAI;
        }
    }

    public int AIStrenght
    {
        get
        {
            return aiStrenght;
        }
    }

    public bool IsTutorial
    {
        get
        {
            return isTutorial;
        }
    }

    public string Nick
    {
        get
        {
            // When isLocalizedNick is set, the stored nick is a localization term that is looked
            // up, not shown as it is.
            return isLocalizedNick ? I2.Loc.ScriptLocalization.Get(data.Nick) : data.Nick;
        }
    }

    public string TitleTerm
    {
        get
        {
            // isCustomTitle switches the lookup to the custom list and uses Level as the index.
            return ProfilesManager.Instance.Titles.TitleTerm(data.Level, isCustomTitle);
        }
    }

    public string TitleTermNext
    {
        get
        {
            // Looks in the level table even for custom-title profiles, and yields an empty string
            // past the last level.
            return ProfilesManager.Instance.Titles.TitleTerm(data.Level + 1);
        }
    }

    public Sprite Portrait
    {
        get
        {
            // The stored id must match an item in the library, because Item returns null for an
            // unknown id.
            return ProfilesManager.Instance.Portraits.Item(data.PortraitId).Gfx;
        }
    }

    public Sprite Frame
    {
        get
        {
            return ProfilesManager.Instance.Frames.Item(data.FrameId).Gfx;
        }
    }

    public Sprite Background
    {
        get
        {
            // The background comes from the frame item, so it follows FrameId.
            return ProfilesManager.Instance.Frames.Item(data.FrameId).Background;
        }
    }

    public int Gold
    {
        get
        {
            return data.Gold;
        }
    }

    public bool IsProgressPossible
    {
        get
        {
            return isProgressPossible;
        }
    }

    public int Level
    {
        get
        {
            return data.Level;
        }
    }

    public bool IsLevelMax
    {
        get
        {
            return ProfilesManager.Instance.Titles.GetLevelMax() == Level;
        }
    }

    public int Xp
    {
        get
        {
            return data.Xp;
        }
    }

    public int XpRewardWin
    {
        get
        {
            return xpRewardWin;
        }
    }

    public int XpRewardDraw
    {
        get
        {
            return xpRewardDraw;
        }
    }

    public bool IsQuesting
    {
        get
        {
            return isQuestingEnabled;
        }
    }

    public bool IsQustingAgainstThisPlayerEnabled
    {
        get
        {
            return isQustingAgainstThisPlayerEnabled;
        }
    }

    public List<QuestSlot> QuestSlots
    {
        get
        {
            // QuestsData is null when questing is off, so read this only when IsQuesting is true.
            return data.QuestsData.Slots;
        }
    }

    public bool IsAchievementPossible
    {
        get
        {
            return isAchievementPossible;
        }
    }

    public bool IsAchievementAgainstThisPlayerEnabled
    {
        get
        {
            return isAchievementAgainstThisPlayerEnabled;
        }
    }

    public System.Action OnProfileDataChanged;
    public System.Action OnFrameFlash;
    public System.Action OnPortraitFlash;

    [Header("Unique Id")]
    [SerializeField] private int id;

    [Header("General")]
    [SerializeField] private bool isPersisted;
    [SerializeField] private bool isAI;
    [SerializeField] private int aiStrenght;
    [SerializeField] private bool isTutorial;
    [SerializeField] private bool isQuestingEnabled;
    [SerializeField] private bool isQustingAgainstThisPlayerEnabled;
    [SerializeField] private bool isProgressPossible;
    [SerializeField] private bool isAchievementPossible;
    [SerializeField] private bool isAchievementAgainstThisPlayerEnabled;
    [SerializeField] private int xpRewardWin;
    [SerializeField] private int xpRewardDraw;

    [Header("Default Appearance")]
    [SerializeField] private string nick;
    [SerializeField] private bool isLocalizedNick;
    /// <summary>
    /// Starting level for default data. With isCustomTitle set, it is also the index into the
    /// custom titles.
    /// </summary>
    [SerializeField] private int levelOrTitle;
    [SerializeField] private bool isCustomTitle;
    [SerializeField] private int frameId;
    [SerializeField] private int portraitId;

    private ProfileData data;

    /// <summary>
    /// Replaces any loaded data with fresh defaults under the given nick. The save is written
    /// before IsCreated turns true and listeners are told.
    /// </summary>
    public void CreateBlank(string nick)
    {
        GenerateDefaultData();
        QuestSlotsLink();
        data.Nick = nick;
        SavePersisted();
        IsCreated = true;
        OnProfileDataChanged?.Invoke();
    }

    public float GetLevelProgression()
    {
        return ProfilesManager.Instance.Titles.LevelProgressionCalculate(data.Xp);
    }

    public ProfileItemStatus PortraitStatus(ProfileItem portrait)
    {
        return data.PortraitStatus(portrait);
    }

    /// <summary>
    /// Ignored unless the portrait is owned and differs from the current one, so picking the same
    /// portrait again raises nothing and writes nothing.
    /// </summary>
    public void PortraitSelect(ProfileItem portrait)
    {
        if (data.PortraitStatus(portrait) == ProfileItemStatus.Owned)
        {
            if (portrait.Id != data.PortraitId)
            {
                data.PortraitId = portrait.Id;
                OnProfileDataChanged?.Invoke();
                OnPortraitFlash?.Invoke();
                SavePersisted();
            }
        }
    }

    /// <summary>
    /// Checks gold alone. On success it pays, moves the id to owned, notifies listeners, saves and
    /// returns true; callers use the result for feedback.
    /// </summary>
    public bool PortraitBuy(ProfileItem portrait)
    {
        if (data.Gold >= portrait.Price)
        {
            GoldSink(portrait.Price);

            data.PortraitOwn(portrait);
            OnProfileDataChanged?.Invoke();
            SavePersisted();
            return true;
        }

        return false;
    }

    public ProfileItemStatus FrameStatus(ProfileItem frame)
    {
        return data.FrameStatus(frame);
    }

    public void FrameSelect(ProfileItem frame)
    {
        if (data.FrameStatus(frame) == ProfileItemStatus.Owned)
        {
            if (frame.Id != data.FrameId)
            {
                data.FrameId = frame.Id;
                OnProfileDataChanged?.Invoke();
                OnFrameFlash?.Invoke();
                SavePersisted();
            }
        }
    }

    /// <summary>
    /// Same steps as PortraitBuy, but it returns no result.
    /// </summary>
    public void FrameBuy(ProfileItem frame)
    {
        if (data.Gold >= frame.Price)
        {
            GoldSink(frame.Price);

            data.FrameOwn(frame);
            OnProfileDataChanged?.Invoke();
            SavePersisted();
        }
    }

    /// <summary>
    /// Acts only on a slot with no active quest or with a completed one. A completed quest is
    /// marked in its pool and paid a reward worked out from the active player profile's level. A
    /// new quest is then rolled into the slot.
    /// </summary>
    public void QuestProcess(int slotId)
    {
        if (IsQuesting)
        {
            QuestSlot slot = data.QuestsData.Slots[slotId];

            if (!slot.IsQuestActive || slot.IsCompleted)
            {
                if (slot.IsCompleted)
                {
                    data.QuestsData.GetPool(slot.PoolTag).Complete(slot.Id);
                    GoldEarn(QuestsConfig.Instance.GetQuestLevelInfo(slot.PoolTag, slot.Id, slot.Level).CalculateReward(ProfilesManager.Instance.ActivePlayerProfile.Level));
                }

                QuestRoll(slotId);

                OnProfileDataChanged?.Invoke();

                SavePersisted();
            }
        }
    }

    public void QuestsProgressSnapshot()
    {
        if (IsQuesting)
        {
            foreach (var slot in data.QuestsData.Slots)
            {
                slot.DoProgressSnapshot();
            }
        }
    }

    public ProfileStatsData.StatsForOpponent GetStatsForOpponent(int opponentProfileId)
    {
        return data.Stats.GetStatsForOpponent(opponentProfileId);
    }

    /// <summary>
    /// Snapshots quest progress at the start of the game, before saving.
    /// </summary>
    public void GameStarted(int opponentProfileId)
    {
        data.Stats.GetStatsForOpponent(opponentProfileId).GamesPlayed += 1;
        QuestsProgressSnapshot();
        SavePersisted();
        OnProfileDataChanged?.Invoke();
    }

    public void GameEnded(bool isWon, int opponentProfileId)
    {
        if (isWon)
        {
            data.Stats.GetStatsForOpponent(opponentProfileId).Wins += 1;
        }

        SavePersisted();
        OnProfileDataChanged?.Invoke();
    }

    /// <summary>
    /// Profiles with progress disabled ignore this. The level is recomputed from the new total, so
    /// 90 XP plus 20 with requirements 0, 100, 250 moves level 0 to 1. A promotion is reported only
    /// when the level rises, but portrait unlocks are checked on every call.
    /// </summary>
    public void XpEarn(int xp)
    {
        if (IsProgressPossible)
        {
            int oldLevel = data.Level;
            data.Xp += xp;
            data.Level = ProfilesManager.Instance.Titles.GetLevel(data.Xp);
            if (data.Level > oldLevel)
                AchievementTester.OnPromote(this);
            PortraitsUnlockStatusUpdate();
            SavePersisted();
            OnProfileDataChanged?.Invoke();
        }
    }

    /// <summary>
    /// Defaults are generated first and kept when no save reads; a save that reads replaces them
    /// whole. Quest callbacks are then linked to whatever data was loaded.
    /// </summary>
    private void Awake()
    {
        GenerateDefaultData();
        LoadPersisted();
        QuestSlotsLink();
        OnProfileDataChanged?.Invoke();
    }

    private void OnQuestProgress()
    {
        SavePersisted();
    }

    private void GoldEarn(int gold)
    {
        data.Gold += gold;
    }

    /// <summary>
    /// Gold stays at zero or above, so 30 minus 50 leaves 0.
    /// </summary>
    private void GoldSink(int gold)
    {
        data.Gold -= gold;
        data.Gold = Mathf.Max(data.Gold, 0);
    }

    /// <summary>
    /// Unlocks each locked portrait whose UnlockAtLevel is 0 or more and not above the level, and
    /// sends a notification for each one. The default of -1 means the portrait is never unlocked
    /// this way.
    /// </summary>
    private bool PortraitsUnlockStatusUpdate()
    {
        bool isUnlockedNew = false;

        foreach(ProfileItem p in ProfilesManager.Instance.Portraits.Items)
        {
            if(data.PortraitStatus(p) == ProfileItemStatus.Locked && p.UnlockAtLevel >= 0 && p.UnlockAtLevel <= data.Level)
            {
                data.PortraitUnlock(p);
                NotificationsController.Instance.NotifyPortrait(p);
                isUnlockedNew = true;
            }
        }

        return isUnlockedNew;
    }

    /// <summary>
    /// The quest starts at a level equal to how many times it was completed, capped at its last
    /// level. A quest completed 5 times with 3 levels starts at level 2.
    /// </summary>
    private void QuestRoll(int slotId)
    {
        if(IsQuesting)
        {
            var tag = data.QuestsData.Slots[slotId].PoolTag;
            int questId = data.QuestsData.GetPool(tag).RollAndPopQuestId();
            int completedTimes = data.QuestsData.GetPool(tag).GetCompletedTimes(questId);
            int levelMax = QuestsConfig.Instance.GetPool(tag).GetQuestInfo(questId).Levels - 1;
            int level = Mathf.Min(completedTimes, levelMax);
            data.QuestsData.Slots[slotId].Assign(questId, level);
        }
    }

    /// <summary>
    /// Gives each slot a callback that saves on progress. It runs after LoadPersisted and
    /// CreateBlank, so the links go to the slots now held in data.
    /// </summary>
    private void QuestSlotsLink()
    {
        if (IsQuesting)
        {
            if (data.QuestsData != null)
            {
                foreach (var slot in data.QuestsData.Slots)
                {
                    slot.LinkProgressAction((() => OnQuestProgress()));
                }
            }
        }
    }

    /// <summary>
    /// Gold starts at 0, and inventory comes from each library item's default status. Quests are
    /// created only when questing is on, and stats cover each profile the manager lists.
    /// </summary>
    private void GenerateDefaultData()
    {
        data = new ProfileData
        {
            Nick = this.nick,
            FrameId = frameId,
            PortraitId = portraitId,
            Level = this.levelOrTitle,
            Gold = 0
        };

        data.InventoryResetToDefault(ProfilesManager.Instance.Portraits.Items, ProfilesManager.Instance.Frames.Items);
        
        data.QuestsResetToDefault(IsQuesting);

        data.StatsResetToDefault(ProfilesManager.Instance.Profiles);
    }

    private void LoadPersisted()
    {
        // Profiles that are not persisted count as created. Persisted ones count as created only
        // when a save exists and reads; otherwise the generated defaults stay.
        ProfileData loaded = null;
        IsCreated = isPersisted ? GameSaveManager.Read(out loaded, GlobalConfig.PROFILES_LOCATION, GenerateSaveName()) : true;
        if (isPersisted && IsCreated)
            data = loaded;
    }

    /// <summary>
    /// Non-persisted profiles keep their changes in memory only.
    /// </summary>
    private void SavePersisted()
    {
        if (isPersisted)
        {
            GameSaveManager.Write(data, GlobalConfig.PROFILES_LOCATION, GenerateSaveName(), GlobalConfig.PROFILE_FILE_VERSION);
        }
    }

    private string GenerateSaveName()
    {
        // One save per id, so persisted profiles need distinct ids.
        return GlobalConfig.SAVED_PROFILE_FILE_PREFIX + id;
    }
}
