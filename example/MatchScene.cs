using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The match part of "GameplayScene": the GameplayController with its map, countries and building slots, HUD,
/// table, panels and the player prefab, with what an inspector would hold.
///
/// Screen layout (1920x1080; world x,y = screen x,y; everything at z = 0):
/// - Hand (both players' prefab): the Fan's top is at (960, 180), radius 1600, cards 5 degrees apart (25 at most).
///   A card is 140x200 (BoxCollider on its "Avatar" child, layer 8). A hand holds at most 5 cards: x 682, 821,
///   960, 1099, 1238 (y 156, 174, 180, 174, 156); fewer cards stand 139 apart around x 960. Cards are dealt from
///   (960, -300) and settle within 2 s of the deal; played and taken-away cards go below the screen (y < -300).
/// - Table drop zone: the hand's "DropArea" box, centre (960, 640), 1920x640 (y 320..960). A drag puts a finger
///   on a card's centre, moves up more than 40 px (the card then follows the finger) and lifts it inside the zone.
///   The straight line from any hand card's centre to (960, 640) in ten steps, or straight up to (card x, 640),
///   passes over no other card (which would take the pickup over).
/// - Map: only cards (layer 8) block a swipe; country 1 is 1920 to the right of country 0. Buildings sit on a 4x2
///   grid, x 480..1440, y 500 and 780.
/// - Cards to choose (relic, then discard): 5 slots at x 560..1360 (200 apart), y 540; the kept relic shows at
///   (960, 860). A hold zooms a slot card (CardZoom).
/// - HUD: the log of map side 0 (main player) at x 120, side 1 at x 1800, from y 860 down by 60 (rows 200x56).
///   The corner (1900, 20) holds nothing.
/// Buttons: Confirm, Undo (turn end), ConfirmSelection (relic/discard), ScoreTooltip, Exit, RoundContinue,
/// GameContinue, QuestsContinue. A tap anywhere closes a tutorial message or the scoring tooltip.
/// </summary>
public static class MatchScene
{
    const int CardsLayer = 8;

    public static GameplayController Build(Transform root, Camera camera)
    {
        CamerasManager cameras = SceneKit.Make<CamerasManager>("Cameras", root);
        cameras.cameraCards = cameras.cameraBoard = camera;

        GameplayController gameplay = SceneKit.Make<GameplayController>("Gameplay", root);
        gameplay.map = Map(gameplay, camera);
        gameplay.Countries = gameplay.map.Countries;
        gameplay.playerPrefab = PlayerPrefab();

        TableController table = SceneKit.Make<TableController>("Table", gameplay);
        table.CardRevealPosition = At(SceneKit.Obj("CardReveal", gameplay), 960, 640);
        table.CardDropTransform = SceneKit.Obj("CardDrop", gameplay);

        gameplay.Hud = Hud(gameplay);
        gameplay.TurnSummary = SceneKit.Make<TurnSummaryController>("TurnSummary", gameplay);
        gameplay.TurnSummary.buttonAccept = SceneKit.Button("Confirm", gameplay.TurnSummary, gameplay.TurnSummary, "Confirm");
        gameplay.TurnSummary.buttonUndo = SceneKit.Button("Undo", gameplay.TurnSummary, gameplay.TurnSummary, "Undo");
        gameplay.TurnSummary.ActivationDelayS = 0.5f;
        gameplay.roundOutro = SceneKit.Make<RoundOutroController>("RoundOutro", gameplay);
        gameplay.roundSummary = RoundSummary(gameplay);
        gameplay.gameSummary = GameSummary(gameplay);
        gameplay.QuestsSummary = QuestsSummary(gameplay);

        gameplay.tutorialDisplay = SceneKit.Make<TutorialDisplay>("Tutorial", gameplay);
        PanelScroller tutorialPanel = Scroller(SceneKit.Obj("TutorialPanel", gameplay.tutorialDisplay));
        gameplay.tutorialDisplay.TutorialText = Localized("TutorialText", tutorialPanel).GetComponent<Localize>();
        return gameplay;
    }

    // The map: two countries of building slots, clouds and the dust of a round wipe.
    static MapController Map(GameplayController gameplay, Camera camera)
    {
        MapController map = SceneKit.Make<MapController>("Map", gameplay);
        map.BlockLayerMask = 1 << CardsLayer;
        map.Camera = camera;
        map.snapDeltaPercent = 0.1f;
        map.SnapTime = 0.3f;
        map.SnapEase = Ease.OutQuad;
        map.LookScrollTime = 1f;
        map.LookScrollEase = Ease.OutQuad;
        map.dustVfxPrefab = SceneKit.Prefab("DustVfx", typeof(ParticleSystem));
        map.CloudsParticles = SceneKit.Make<ParticleSystem>("Clouds", map);

        GameObject spawnVfx = GameData.BuildingVfxSpawnPrefab();
        GameObject demolishVfx = GameData.BuildingVfxDemolishPrefab();

        map.Countries = new CountryController[2];
        for (int c = 0; c < 2; c++)
        {
            CountryController country = SceneKit.Make<CountryController>("Country" + c, map);
            At(country, 960 + c * map.ContentWidth, 640);
            country.Buildings = Slots(country, spawnVfx, demolishVfx);
            map.Countries[c] = country;
        }
        return map;
    }

    /// <summary>A country's 8 building slots on the 4x2 grid around parent, with their suits and effects.</summary>
    public static Building[] Slots(Component parent, GameObject spawnVfx, GameObject demolishVfx)
    {
        Building[] slots = new Building[8];
        for (int i = 0; i < slots.Length; i++)
        {
            Building slot = At(SceneKit.Make<Building>(parent.name + "Slot" + (i + 1), parent), -480 + i % 4 * 320, i < 4 ? -140 : 140);
            BoxCollider ground = slot.gameObject.AddComponent<BoxCollider>();
            ground.size = new Vector3(240, 240, 10);
            slot.Collider = ground;
            slot.Gfx = SceneKit.Sprite("Gfx", slot);
            slot.Suit = SceneKit.Make<BuildingSuit>("Suit", slot);
            slot.Suit.Gfx = SceneKit.Sprite("SuitGfx", slot.Suit);
            At(slot.Suit, 0, -100);
            slot.Suit.HiddenCol = new Color(1, 1, 1, 0);
            slot.Suit.DefaultCol = Color.white;
            slot.Suit.EnteringTime = 0.3f;
            slot.Suit.EnteringDelay = 2.5f;
            slot.Suit.HidingTime = 0.5f;
            slot.tooltipPosition = At(SceneKit.Obj("Tooltip", slot), 0, 160).transform;
            slot.VfxSpawnPrefab = spawnVfx;
            slot.VfxDemolishPrefab = demolishVfx;
            slots[i] = slot;
        }
        return slots;
    }

    // One player: the hand with its fan, planes and drop zone, the relic/discard selector and the relic preview.
    static GameObject PlayerPrefab()
    {
        GameObject prefab = SceneKit.Prefab("Player", typeof(PlayerController));
        PlayerController player = prefab.GetComponent<PlayerController>();

        HandController hand = player.handController = SceneKit.Make<HandController>("Hand", prefab.transform);
        hand.HandFan = At(SceneKit.Make<Fan>("Fan", hand), 960, 180);
        hand.HandFan.Radius = 1600;
        hand.DropArea = At(SceneKit.Make<BoxCollider>("DropArea", hand), 960, 640);
        ((BoxCollider)hand.DropArea).size = new Vector3(1920, 640, 10);
        hand.PickupPlane = SceneKit.Make<TouchPlane>("PickupPlane", hand);
        hand.MovingPlane = SceneKit.Make<TouchPlane>("MovingPlane", hand);
        hand.MovingPlane.BorderY = 240;
        hand.CardsSpawnPosition = At(SceneKit.Obj("CardsSpawn", hand), 960, -300);
        hand.CardAvatarPrefab = CardPrefab();
        hand.OrderInLayerFirstCard = 10;
        hand.OrderInLayerDelta = 10;
        hand.CardsSpawningDelay = 0.5f;
        hand.CardsSpawningInterval = 0.15f;

        CardSelector selector = player.cardSelector = SceneKit.Make<CardSelector>("Selector", prefab.transform);
        selector.hudCanvas = selector.gameObject.AddComponent<Canvas>();
        // The confirmed relic's slot stays tappable for 2 s (CardSelectable.SelectionConfirm): the discard opens after it.
        selector.SelectionDelay = 2f;
        selector.labelRelic = Term("ChooseRelic", selector, "UI/UI_SELECT_RELIC").gameObject;
        selector.labelDiscard = Term("ChooseDiscard", selector, "UI/UI_SELECT_DISCARD").gameObject;
        selector.ConfirmButton = SceneKit.Button("ConfirmSelection", selector, selector, "ConfirmSelection").gameObject;
        RectTransform zoomBounds = At(SceneKit.Obj("ZoomBounds", selector, typeof(RectTransform)), 960, 540).GetComponent<RectTransform>();
        zoomBounds.sizeDelta = new Vector2(1920, 1080);
        PanelScroller panel = Scroller(SceneKit.Obj("Panel", selector));
        selector.slots = new System.Collections.Generic.List<CardSelectable>();
        for (int i = 0; i < 5; i++)
        {
            CardSelectable selectable = SelectorSlot("Slot" + (i + 1), panel, 560 + i * 200, 540);
            selectable.gameObject.AddComponent<CardZoom>().ZoomBounds = zoomBounds;
            selector.slots.Add(selectable);
        }
        // Inactive until the first ShowRelic: its Awake then finds the slots SetCards has just switched on, and a
        // slot takes a card only while it is off.
        selector.gameObject.SetActive(false);

        GameObject preview = At(SceneKit.Obj("RelicPreview", prefab.transform, typeof(SpriteRenderer), typeof(CardRelicPreview)), 960, 860);
        player.relicPreview = preview.GetComponent<CardRelicPreview>();
        player.relicPreview.CardFace = preview.GetComponent<SpriteRenderer>();
        player.relicPreview.CardLayout = CardFace(preview, false);
        preview.SetActive(false);
        return prefab;
    }

    /// <summary>A card to choose (CardSelectable) with its selection and confirm effects; hidden until Activate.</summary>
    public static CardSelectable SelectorSlot(string name, Component parent, float x, float y)
    {
        GameObject slot = At(SceneKit.Obj(name, parent, typeof(SpriteRenderer), typeof(BoxCollider)), x, y);
        slot.layer = CardsLayer;
        slot.GetComponent<BoxCollider>().size = new Vector3(140, 200, 10);
        CardSelectable selectable = slot.AddComponent<CardSelectable>();
        selectable.cardLayout = CardFace(slot, false);
        selectable.RelicSelectionVfxPrefab = SceneKit.Prefab("RelicSelectionVfx", typeof(SpriteRenderer));
        selectable.DiscardSelectionVfxPrefab = SceneKit.Prefab("DiscardSelectionVfx", typeof(SpriteRenderer));
        selectable.RelicSelectionConfirmVfxPrefab = ConfirmVfx("RelicConfirmVfx");
        selectable.DiscardSelectionConfirmVfxPrefab = ConfirmVfx("DiscardConfirmVfx");
        slot.SetActive(false);
        return selectable;
    }

    // A hand card: the controller on the root; face, collider and layout on the "Avatar" child.
    static GameObject CardPrefab()
    {
        GameObject prefab = SceneKit.Prefab("Card", typeof(CardController), typeof(Animator));
        CardController card = prefab.GetComponent<CardController>();
        GameObject avatar = SceneKit.Obj("Avatar", prefab.transform, typeof(SpriteRenderer), typeof(BoxCollider));
        avatar.layer = CardsLayer;
        avatar.GetComponent<BoxCollider>().size = new Vector3(140, 200, 10);
        card.cardAvatar = avatar;
        card.animator = prefab.GetComponent<Animator>();
        card.cardLayout = CardFace(avatar, true);
        card.handLayerName = "Cards";
        card.pickedLayerName = "CardsPicked";
        card.moveOffset = new Vector3(0, 80, 0);
        card.pickupLockDistanceY = 40;
        card.pickupOffset = 60;
        card.CardDropVfxPrefab = SceneKit.Prefab("CardDropVfx", typeof(ParticleSystem));
        card.DropBuildingOffsetY = 40;
        card.RemovalFromHandPositionOffset = new Vector3(0, -600, 0);
        card.RemovalFromHandRotationAngleMinMax = new Vector2(-30, 30);
        card.RemovalFromHandDelayMinMax = new Vector2(0, 0.2f);
        card.RemovalFromHandTimeMinMax = new Vector2(0.4f, 0.6f);
        card.RemovalFromHandEase = Ease.InSine;
        return prefab;
    }

    // The texts and backgrounds of a card face (CardAvatarLayout), with shadow and outline for hand cards.
    static CardAvatarLayout CardFace(GameObject avatar, bool isHandCard)
    {
        CardAvatarLayout layout = avatar.AddComponent<CardAvatarLayout>();
        layout.handLayerName = "Cards";
        layout.pickedLayerName = "CardsPicked";
        layout.ruleWidthMaxNoSuit = 440;
        layout.ruleWidthMaxSuit = 300;
        layout.title = At(SceneKit.Obj("Title", avatar.transform, typeof(TextMeshPro), typeof(Localize)), 0, 80);
        layout.rule = SceneKit.Obj("Rule", avatar.transform, typeof(TextMeshPro));
        layout.points = At(SceneKit.Obj("Points", avatar.transform, typeof(TextMeshPro)), -50, -40);
        layout.ruleBackground = At(SceneKit.Sprite("RuleBackground", avatar.transform), 0, -70).gameObject;
        layout.pointsBackground = At(SceneKit.Sprite("PointsBackground", avatar.transform), -50, -40).gameObject;
        layout.rulePositionNoScore = At(SceneKit.Obj("RuleNoScore", avatar.transform), 60, -70).transform;
        layout.rulePositionScore = At(SceneKit.Obj("RuleScore", avatar.transform), 60, -80).transform;
        layout.DarkFace = SceneKit.Sprite("DarkFace", avatar.transform).gameObject;
        layout.DarkFaceColorDefault = new Color(0, 0, 0, 0.6f);
        layout.DarkFace.SetActive(false);
        if (isHandCard)
        {
            layout.Shadow = Shadow("Shadow", avatar, new Color(0, 0, 0, 0.5f), -1, false);
            layout.Outline = Shadow("Outline", avatar, new Color(1, 1, 0.6f, 1), -2, true);
        }
        return layout;
    }

    static CardShadow Shadow(string name, GameObject avatar, Color visible, int order, bool startHidden)
    {
        CardShadow shadow = SceneKit.Make<CardShadow>(name, avatar.transform);
        shadow.ShadowGfx = shadow.gameObject.AddComponent<SpriteRenderer>();
        shadow.ShadowGfx.sprite = SceneKit.Blank;
        shadow.StartHidden = startHidden;
        shadow.SortingLayerOffset = order;
        shadow.ColorVisible = visible;
        shadow.ColorHidden = new Color(visible.r, visible.g, visible.b, 0);
        shadow.ColorTweenTime = 0.2f;
        return shadow;
    }

    static GameObject ConfirmVfx(string name)
    {
        GameObject prefab = SceneKit.Prefab(name, typeof(CardSelectionConfirmVfx));
        CardSelectionConfirmVfx vfx = prefab.GetComponent<CardSelectionConfirmVfx>();
        vfx.ColorHidden = new Color(1, 1, 1, 0);
        vfx.CardHighlight = SceneKit.Sprite("Highlight", vfx);
        vfx.CardOutline = SceneKit.Sprite("Outline", vfx);
        return prefab;
    }

    // The HUD: round counter, both sides' profile, score and log, building details, the scoring tooltip, exit.
    static HudController Hud(GameplayController gameplay)
    {
        HudController hud = SceneKit.Make<HudController>("Hud", gameplay);
        hud.gameplay = gameplay;
        hud.roundCounter = At(Localized("RoundCounter", hud), 960, 1040);
        hud.roundIntroTextPosition = At(SceneKit.Obj("RoundIntroPosition", hud), 960, 540);
        hud.roundIntroTextPrefab = SceneKit.Prefab("RoundIntro", typeof(RoundIntroText));
        hud.roundIntroTextPrefab.GetComponent<RoundIntroText>().roundText = Localized("RoundIntroText", hud.roundIntroTextPrefab.transform);

        BuildingDetails details = hud.buildingDetails = SceneKit.Make<BuildingDetails>("BuildingDetails", hud);
        details.suit = SceneKit.Image("DetailsSuit", details);
        details.title = Localized("DetailsTitle", details).gameObject;
        details.rule = SceneKit.Text("DetailsRule", details).gameObject;
        details.scoreCounter = SceneKit.Text("DetailsScore", details);
        details.Picture = SceneKit.Image("DetailsPicture", details);

        GameObject scoreVfx = SceneKit.Prefab("ScoreVfx", typeof(CardScoreVfx));
        scoreVfx.GetComponent<CardScoreVfx>().ScoreTxt = SceneKit.Text("ScoreFlash", scoreVfx.transform);
        scoreVfx.GetComponent<CardScoreVfx>().FadeOutTime = 0.5f;
        string[] sides = { "Main", "Opponent" };
        hud.Info = new HudController.PlayerInfo[2];
        for (int i = 0; i < 2; i++)
        {
            float x = i == 0 ? 120 : 1800;
            hud.Info[i].ProfileInfo = At(ProfileInfo(sides[i], hud), x, 1000);
            hud.Info[i].Score = At(SceneKit.Make<ScoreCounter>(sides[i] + "Score", hud), x, 940);
            hud.Info[i].Score.scoreCounter = SceneKit.Text(sides[i] + "Points", hud.Info[i].Score);
            hud.Info[i].TableInfo = At(SceneKit.Make<TableInformation>(sides[i] + "Log", hud), x, 860);
            hud.Info[i].TableInfo.logEntryPrefab = LogEntryPrefab(i == 0, scoreVfx);
        }

        ScoringTooltip tooltip = SceneKit.Make<ScoringTooltip>("ScoringTooltip", hud);
        tooltip.player0Info = ProfileInfo("TooltipMain", tooltip);
        tooltip.player1Info = ProfileInfo("TooltipOpponent", tooltip);
        tooltip.Round0Score = RoundScore("TooltipRound1", tooltip);
        tooltip.Round1Score = RoundScore("TooltipRound2", tooltip);
        tooltip.gameObject.SetActive(false);
        SceneKit.Button("ScoreTooltip", hud, tooltip, "Show");
        SceneKit.Button("Exit", hud, gameplay, "GameExit");
        return hud;
    }

    static GameObject LogEntryPrefab(bool isLeftSided, GameObject scoreVfx)
    {
        GameObject prefab = SceneKit.Prefab(isLeftSided ? "LogEntryLeft" : "LogEntryRight", typeof(RectTransform), typeof(LogEntryController));
        prefab.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 56);
        LogEntryController entry = prefab.GetComponent<LogEntryController>();
        entry.isLeftSided = isLeftSided;
        entry.suit = SceneKit.Image("Suit", entry);
        entry.scoreLabel = SceneKit.Text("EntryScore", entry.suit);
        entry.conditionPoints = SceneKit.Image("ConditionPoints", entry.suit);
        entry.conditionNoPoints = SceneKit.Image("ConditionNoPoints", entry.suit);
        entry.pointArrow = SceneKit.Image("PointArrow", entry.suit);
        entry.workingBackground = SceneKit.Image("WorkingBackground", entry.suit);
        entry.workingVfxPosition = SceneKit.Obj("WorkingVfxPosition", entry.suit);
        entry.scoreVfxPosition = At(SceneKit.Obj("ScoreVfxPosition", entry), isLeftSided ? 140 : -140, 0);
        entry.scoreVfxPrefab = scoreVfx;
        entry.EnteringPositionOffestX = isLeftSided ? -300 : 300;
        entry.EnteringTime = 0.3f;
        entry.EnteringEase = Ease.OutQuad;
        return prefab;
    }

    static RoundSummary RoundSummary(GameplayController gameplay)
    {
        RoundSummary summary = SceneKit.Make<RoundSummary>("RoundSummary", gameplay);
        Scroller(summary.gameObject);
        summary.playerMainInfo = ProfileInfo("RoundSummaryMain", summary);
        summary.opponentInfo = ProfileInfo("RoundSummaryOpponent", summary);
        summary.RoundScores = new UIRoundScore[GameplayControl.RoundsMax];
        for (int i = 0; i < summary.RoundScores.Length; i++)
        {
            summary.RoundScores[i] = RoundScore("RoundSummaryRound" + (i + 1), summary);
        }
        summary.playerMainTotal = SceneKit.Text("RoundSummaryMainTotal", summary);
        summary.opponentTotal = SceneKit.Text("RoundSummaryOpponentTotal", summary);
        SceneKit.Button("RoundContinue", summary, summary, "OnTap");
        return summary;
    }

    // Win or draw panel (Content scrolls), then the XP panel; one button takes every tap.
    static GameSummary GameSummary(GameplayController gameplay)
    {
        GameSummary summary = SceneKit.Make<GameSummary>("GameSummary", gameplay);
        Transform content = SceneKit.Obj("Content", summary).transform;
        summary.Content = content.gameObject;
        summary.gameObject.AddComponent<PanelScroller>().Panel = content;
        summary.winnerInfo = ProfileInfo("Winner", content);
        summary.drawOpponentInfo = ProfileInfo("DrawOpponent", content);
        summary.winnerText = Term("WinnerText", content, "UI/UI_SUMMARY_WINNER").gameObject;
        summary.drawText = Term("DrawText", content, "UI/UI_SUMMARY_DRAW").gameObject;
        summary.winnerBanner = SceneKit.Image("WinnerBanner", content).gameObject;
        summary.MaxLevelCongratsMessage = Term("MaxLevelCongrats", summary, "UI/UI_SUMMARY_LEVEL_MAX").gameObject;

        ProgressSummary progress = summary.ProgressSummary = SceneKit.Make<ProgressSummary>("ProgressSummary", summary);
        Scroller(progress.gameObject);
        progress.Progression = SceneKit.Make<Slider>("XpBar", progress);
        progress.XpCurrentTxt = SceneKit.Text("XpCurrent", progress);
        progress.XpEarnedTxt = SceneKit.Text("XpEarned", progress);
        progress.Title = Localized("ProgressTitle", progress).GetComponent<Localize>();
        progress.LevelUpInfo = Term("LevelUp", progress, "UI/UI_SUMMARY_LEVEL_UP").gameObject;
        SceneKit.Button("GameContinue", summary, summary, "OnTap");
        return summary;
    }

    static QuestsSummary QuestsSummary(GameplayController gameplay)
    {
        QuestsSummary summary = SceneKit.Make<QuestsSummary>("QuestsSummary", gameplay);
        summary.Slots = new QuestDisplay[2];
        for (int i = 0; i < summary.Slots.Length; i++)
        {
            summary.Slots[i] = GameData.MakeQuestDisplay(SceneKit.Obj("Quest" + (i + 1), summary, typeof(RectTransform)));
        }
        SceneKit.Button("QuestsContinue", summary, summary, "OnTap");
        return summary;
    }

    static ProfileInfoDisplay ProfileInfo(string name, Component parent)
    {
        ProfileInfoDisplay info = SceneKit.Make<ProfileInfoDisplay>(name, parent);
        info.Nick = SceneKit.Text(name + "Nick", info);
        info.Title = Localized(name + "Title", info).GetComponent<Localize>();
        return info;
    }

    static UIRoundScore RoundScore(string name, Component parent)
    {
        UIRoundScore score = SceneKit.Make<UIRoundScore>(name, parent);
        score.Player0Score = SceneKit.Text(name + "Main", score);
        score.Player1Score = SceneKit.Text(name + "Opponent", score);
        return score;
    }

    /// <summary>A UI text whose term a Localize sets.</summary>
    static TextMeshProUGUI Localized(string name, Component parent)
    {
        return SceneKit.Obj(name, parent, typeof(TextMeshProUGUI), typeof(Localize)).GetComponent<TextMeshProUGUI>();
    }

    /// <summary>A UI text showing a fixed term.</summary>
    static TextMeshProUGUI Term(string name, Component parent, string term)
    {
        TextMeshProUGUI text = Localized(name, parent);
        text.GetComponent<Localize>().Term = term;
        return text;
    }

    /// <summary>A panel that scrolls itself in from below.</summary>
    static PanelScroller Scroller(GameObject panel)
    {
        PanelScroller scroller = panel.AddComponent<PanelScroller>();
        scroller.Panel = panel.transform;
        return scroller;
    }

    static T At<T>(T thing, float x, float y) where T : Object
    {
        Transform t = thing is GameObject go ? go.transform : ((Component)(object)thing).transform;
        t.localPosition = new Vector3(x, y, 0);
        return thing;
    }
}
