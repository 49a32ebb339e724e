/*
 * Defines the card data model: each card type maps through fixed switch tables to a score and a
 * suit, and a card instance stores both its type and its resolved suit as XML elements. The
 * type-taking constructor fills the suit at once. The parameterless one leaves both values at
 * their enum defaults, to be set by whoever fills the properties.
 */
using System;
using System.Xml.Serialization;

public class Card
{
    /// <summary>
    /// Matches the 18 values of Type.
    /// </summary>
    public const int cardsNumber = 18;
    /// <summary>
    /// Counts the five real suits; suitsNumberTotal adds None, giving six, the size suit-indexed
    /// lists need.
    /// </summary>
    public const int suitsNumber = 5;
    public const int suitsNumberTotal = 6;

    public enum Type
    {
        KingsNest = 0,
        AncientDivide = 1,
        EternalPalace = 2,
        GreatLibraryOfAhm = 3,
        TheManaWell = 4,
        CitadelOfTheProphets = 5,
        GoldenZiggurat = 6,
        GodsBaths = 7,
        MazeOfTheDamned = 8,
        EyeOfTheNorth = 9,
        JinnShackles = 10,
        OldMansPass = 11,
        BloodTearSpring = 12,
        SkyPillars = 13,
        Vestibule = 14,
        Molehill = 15,
        RoofOfTheWorld = 16,
        SapphirePort = 17,
    }

    public enum Suit
    {
        Palace = 0,
        Library = 1,
        Garden = 2,
        Temple = 3,
        Stronghold = 4,
        None = 5
    }

    /// <summary>
    /// Does not call AssignSuit, so suit stays Palace (0) and type stays KingsNest until both are
    /// set from outside; a deserialized suit is whatever was stored, not recomputed.
    /// </summary>
    public Card()
    {
        
    }

    public Card(Type type)
    {
        this.type = type;

        AssignSuit();
    }

    [XmlElement]
    public Type type { get; set; }
    
    [XmlElement]
    public Suit suit { get; set; }

    /// <summary>
    /// Fixed per-type score table; KingsNest and RoofOfTheWorld score 0, which Setup in
    /// CardAvatarLayout treats as having no points.
    /// </summary>
    public static int GetScore(Type type)
    {
        switch (type)
        {
            case Type.KingsNest:
                return 0;

            case Type.AncientDivide:
                return 7;

            case Type.EternalPalace:
                return 3;

            case Type.GreatLibraryOfAhm:
                return 7;

            case Type.TheManaWell:
                return 9;

            case Type.CitadelOfTheProphets:
                return 3;

            case Type.GoldenZiggurat:
                return 7;

            case Type.GodsBaths:
                return 3;

            case Type.MazeOfTheDamned:
                return 13;

            case Type.EyeOfTheNorth:
                return 3;

            case Type.JinnShackles:
                return 3;

            case Type.OldMansPass:
                return 7;

            case Type.BloodTearSpring:
                return 7;

            case Type.SkyPillars:
                return 5;

            case Type.Vestibule:
                return 3;

            case Type.Molehill:
                return 8;

            case Type.RoofOfTheWorld:
                return 0;

            case Type.SapphirePort:
                return 8;

            // Unlisted numeric values cast to Type also score 0.
            default:
                return 0;
        }
    }

    /// <summary>
    /// Groups the first fifteen types three per suit in enum order, except that Stronghold types
    /// come before Temple ones; the last three types have no suit.
    /// </summary>
    public static Suit GetSuit(Type type)
    {
        switch (type)
        {
            case Type.KingsNest:
            case Type.AncientDivide:
            case Type.EternalPalace:
                return Suit.Palace;

            case Type.GreatLibraryOfAhm:
            case Type.TheManaWell:
            case Type.CitadelOfTheProphets:
                return Suit.Library;

            case Type.GoldenZiggurat:
            case Type.GodsBaths:
            case Type.MazeOfTheDamned:
                return Suit.Garden;

            case Type.EyeOfTheNorth:
            case Type.JinnShackles:
            case Type.OldMansPass:
                return Suit.Stronghold;

            case Type.BloodTearSpring:
            case Type.SkyPillars:
            case Type.Vestibule:
                return Suit.Temple;

            case Type.Molehill:
            case Type.RoofOfTheWorld:
            case Type.SapphirePort:
                return Suit.None;

            default:
                return Suit.None;
        }
    }

    public int GetScore()
    {
        return GetScore(type);
    }

    /// <summary>
    /// Must run after type is set, since the suit is derived from it.
    /// </summary>
    void AssignSuit()
    {
        suit = GetSuit(type);
    }
}
