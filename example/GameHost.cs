using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Lean.Touch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the game: loads the scenes, runs the frame loop and turns typed commands into
/// clicks, text, fingers and waiting; prints what is on screen.
/// </summary>
public class GameHost
{
    public const float Frame = 1f / 30f;

    public GameHost(int seed, string saveFolder)
    {
        Engine.Reset();
        Application.QuitRequested = false;
        Application.persistentDataPath = saveFolder;
        UnityEngine.Random.InitState(seed);
        Scenes.Register();
    }

    /// <summary>The bootstrap scene, whose SceneLoader loads the gameplay scene (or another scene by name).</summary>
    public void Start(string scene = Scenes.Bootstrap)
    {
        Engine.LoadScene(scene);
        Engine.Run(1);
    }

    public static readonly string Help =
        "commands: click NAME | type TEXT | drag CARD | tap [CARD|NAME|X Y] | hold [CARD|NAME|X Y] SECONDS | swipe DX | " +
        "slider NAME VALUE | toggle NAME | wait SECONDS | show | quit";

    /// <summary>Carries out one command line; false when the program should end.</summary>
    public bool Execute(string line)
    {
        if (held)
        {
            held = false;
            LeanTouch.SimulateUp();
            Engine.Step(Frame);
        }
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0].ToLowerInvariant())
        {
            case "click":
                Find<Button>(arg).Press();
                break;
            case "type":
                Find<TMP_InputField>(null).text = arg;
                break;
            case "drag":
                Drag(HandCard(arg));
                break;
            case "tap":
                Touch(Point(arg), 0.1f);
                break;
            case "hold":
                // The finger stays down, so the printout shows what a held finger shows; the next command lifts it.
                int split = arg.LastIndexOf(' ');
                LeanTouch.SimulateDown(Point(arg.Substring(0, split)));
                Engine.Run(Number(arg.Substring(split + 1)), Frame);
                held = true;
                return !Application.QuitRequested;
            case "swipe":
                Vector2 start = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
                Move(start, start + new Vector2(Number(arg), 0));
                break;
            case "slider":
                int at = arg.LastIndexOf(' ');
                Find<Slider>(arg.Substring(0, at)).value = Number(arg.Substring(at + 1));
                break;
            case "toggle":
                Find<ToggleSwitch>(arg).GetComponent<Button>().Press();
                break;
            case "wait":
                Engine.Run(Number(arg), Frame);
                return !Application.QuitRequested;
            case "show":
                return true;
            case "quit":
                return false;
            default:
                throw new ArgumentException("unknown command '" + words[0] + "'; " + Help);
        }
        Engine.Run(0.2f, Frame);
        return !Application.QuitRequested;
    }

    bool held;

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>The active component of type T on an object of that name (any, when name is null).</summary>
    public static T Find<T>(string name) where T : Component
    {
        T found = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => name == null || c.name == name);
        if (found == null)
        {
            throw new ArgumentException("nothing on screen called '" + name + "' (" + typeof(T).Name + ")");
        }
        return found;
    }

    /// <summary>The cards of the active hand, left to right.</summary>
    public static List<CardController> Hand()
    {
        return UnityEngine.Object.FindObjectsOfType<CardController>()
            .Where(c => c.state != CardController.State.discard && c.transform.position.y > -100)
            .OrderBy(c => c.transform.position.x).ToList();
    }

    /// <summary>A hand card by its number (from 1, left to right) or its card type.</summary>
    static CardController HandCard(string which)
    {
        List<CardController> hand = Hand();
        CardController card = int.TryParse(which, out int n) && n >= 1 && n <= hand.Count
            ? hand[n - 1]
            : hand.FirstOrDefault(c => c.card.type.ToString().Equals(which, StringComparison.OrdinalIgnoreCase));
        if (card == null)
        {
            throw new ArgumentException("no card '" + which + "' in the hand");
        }
        return card;
    }

    /// <summary>
    /// Where a tap goes: "X Y" on screen; a hand card; a card to choose (by type); an object by name; or, with
    /// nothing given, a free corner of the screen.
    /// </summary>
    static Vector2 Point(string what)
    {
        string[] xy = what.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (xy.Length == 0)
        {
            return new Vector2(UnityEngine.Screen.width - 20, 20);
        }
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
        {
            return new Vector2(x, Number(xy[1]));
        }
        Component target = (Component)Hand().FirstOrDefault(c => c.card.type.ToString().Equals(what, StringComparison.OrdinalIgnoreCase))
            ?? UnityEngine.Object.FindObjectsOfType<CardSelectable>().FirstOrDefault(c => c.Card != null && c.Card.type.ToString().Equals(what, StringComparison.OrdinalIgnoreCase))
            ?? (Component)UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == what);
        if (target == null)
        {
            throw new ArgumentException("nothing on screen called '" + what + "'");
        }
        Collider collider = target.GetComponentInChildren<Collider>();
        return collider != null ? (Vector2)collider.bounds.center : (Vector2)target.transform.position;
    }

    /// <summary>A finger put down on a hand card, moved onto the table's drop area and lifted.</summary>
    static void Drag(CardController card)
    {
        HandController hand = card.GetComponentInParent<HandController>();
        Move(card.GetComponentInChildren<Collider>().bounds.center, hand.DropArea.bounds.center);
    }

    static void Move(Vector2 from, Vector2 to)
    {
        LeanTouch.SimulateDown(from);
        Engine.Run(0.3f, Frame);
        for (int i = 1; i <= 10; i++)
        {
            LeanTouch.SimulateMove(Vector2.Lerp(from, to, i / 10f));
            Engine.Step(Frame);
        }
        Engine.Run(0.3f, Frame);
        LeanTouch.SimulateUp();
        Engine.Step(Frame);
    }

    static void Touch(Vector2 point, float seconds)
    {
        LeanTouch.SimulateDown(point);
        Engine.Run(seconds, Frame);
        LeanTouch.SimulateUp();
        Engine.Step(Frame);
    }

    /// <summary>
    /// What is on screen: the active panels, texts, buttons, sliders, switches, flashing images, the encyclopedia
    /// card, the hand (whose, face down or up), the cards to choose (and which is confirmed), the table log, the
    /// country in view and the buildings.
    /// </summary>
    public static string Screen()
    {
        var s = new StringBuilder();
        s.AppendLine(string.Format(CultureInfo.InvariantCulture, "== t={0:0.0}s", Time.time));
        Line(s, "panels", UnityEngine.Object.FindObjectsOfType<MenuPanel>().Select(p => p.name));
        Line(s, "texts", UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>()
            .Where(t => t.enabled && !string.IsNullOrEmpty(t.text)).Select(t => t.name + "=\"" + t.text + "\""));
        Line(s, "buttons", UnityEngine.Object.FindObjectsOfType<Button>()
            .Select(b => "[" + b.name + (b.interactable && b.enabled ? "" : " (disabled)") + "]"));
        Line(s, "sliders", UnityEngine.Object.FindObjectsOfType<Slider>().Select(x => x.name + "=" + x.value.ToString("0.##", CultureInfo.InvariantCulture)));
        Line(s, "switches", UnityEngine.Object.FindObjectsOfType<ToggleSwitch>().Select(t => t.name + "=" + (t.OnGraphic.activeSelf ? "on" : "off")));
        Line(s, "flashing", UnityEngine.Object.FindObjectsOfType<FlashImage>().Where(f => f.Image.color.a > 0).Select(f => f.name));
        Line(s, "card", UnityEngine.Object.FindObjectsOfType<CardPreview>().Select(p => p.CurrentPreviewCardType.ToString()));
        List<CardController> hand = Hand();
        HandController holder = hand.Select(c => c.GetComponentInParent<HandController>()).FirstOrDefault();
        Line(s, holder == null ? "hand" : "hand of " + holder.GetComponentInParent<PlayerController>().profile.Nick + (holder.CardsAreHidden ? " (face down)" : ""),
            hand.Select((c, i) => (i + 1) + ":" + (holder.CardsAreHidden ? "?" : c.card.type + (c.IsLocked ? " (locked)" : ""))));
        Line(s, "choose", UnityEngine.Object.FindObjectsOfType<CardSelectable>().Where(c => c.Card != null).Select(c => c.Card.type + (c.cardLayout.IsLocked ? " (locked)" : "") + (c.transform.localScale.x > 1 ? " (zoomed)" : "")
            + (c.GetComponentInChildren<CardSelectionConfirmVfx>() != null ? " (confirmed)" : "")));
        MapController map = UnityEngine.Object.FindObjectsOfType<MapController>().FirstOrDefault();
        if (map != null)
        {
            s.AppendLine("map: " + map.Countries[Mathf.RoundToInt(-map.transform.position.x / map.ContentWidth)].name + " in view");
        }
        Line(s, "log", UnityEngine.Object.FindObjectsOfType<LogEntryController>().Select(l => l.CardType + (l.isLeftSided ? "(left)" : "(right)") + (l.scoreLabel != null ? "=" + l.scoreLabel.text : "")));
        foreach (var place in UnityEngine.Object.FindObjectsOfType<Building>().Where(b => b.IsBuilt).GroupBy(b => b.transform.parent.name))
        {
            Line(s, "buildings " + place.Key, place.Select(Shown));
        }
        return s.ToString();
    }

    /// <summary>A building with what shows on it: its working sprite, its lit suit, a relic.</summary>
    static string Shown(Building b)
    {
        string marks = string.Join(",", new[]
        {
            b.Gfx.sprite == CardsConfig.instance.GetAssetsInfo(b.CardType).BuildingActive ? "working" : null,
            b.Suit.GetComponentsInChildren<Transform>().Any(t => t.name.StartsWith("BuildingSuitVfx")) ? "suit-lit" : null,
            b.IsRelic ? "relic" : null,
        }.Where(m => m != null));
        return b.CardType + (marks.Length > 0 ? "(" + marks + ")" : "");
    }

    static void Line(StringBuilder s, string title, IEnumerable<string> items)
    {
        string[] all = items.ToArray();
        if (all.Length > 0)
        {
            s.AppendLine(title + ": " + string.Join(" ", all));
        }
    }
}
