/*
 * Central lookup for per-suit and per-card art, found lazily as a scene singleton. Every getter
 * indexes a list by the integer value of a Suit or Type, so each list must be ordered like its
 * enum. The working-card getters first remap a card type to another suit, then index by that suit.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CardsConfig : MonoBehaviour
{
    private static CardsConfig _instance;

    [Header("Suits")]
    public List<Sprite> logSuits;

    [Header("Log working vfx")] 
    public List<Sprite> logWorkingBackground;
    public List<GameObject> logWorkingVfx;

    [Header("Building Suits")]
    public List<Sprite> buildingSuits;
    public List<GameObject> buildingSuitVfxPrefabs;

    [Header("Building Connections (by suit)")]
    public List<GameObject> buildingConnectionPrefabs;

    [Header("Working Buildings Vfx (by suit)")]
    public List<GameObject> WorkingBuildingVfxPrefabs;

    [Header("AssetsInfo")]
    public List<AssetsInfo> assetsInfo;

    public static CardsConfig instance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }

            _instance = FindObjectOfType<CardsConfig>();
            return _instance;
        }
    }

    public Sprite GetLogSuit(Card.Suit suit)
    {
        // Out-of-range indexes throw, as with every list getter here.
        return logSuits[(int) suit];
    }

    public Sprite GetLogWorkingBackground(Card.Type type)
    {
        return logWorkingBackground[(int) GetWorkingCardSuit(type)];
    }

    public GameObject GetLogWorkingVfx(Card.Type type)
    {
        return logWorkingVfx[(int) GetWorkingCardSuit(type)];
    }
    
    public Sprite GetBuildingSuit(Card.Suit suit)
    {
        return buildingSuits[(int) suit];
    }

    public GameObject GetBuildingSuitVfx(Card.Suit suit)
    {
        return buildingSuitVfxPrefabs[(int) suit];
    }

    public GameObject GetBuildingConnection(Card.Suit suit)
    {
        return buildingConnectionPrefabs[(int) suit];
    }

    public GameObject GetWorkingBuildingVfx(Card.Type type)
    {
        return WorkingBuildingVfxPrefabs[(int) GetWorkingCardSuit(type)];
    }

    public AssetsInfo GetAssetsInfo(Card.Type type)
    {
        return assetsInfo[(int) type];
    }

    /// <summary>
    /// Maps ten types to a suit that differs from their own GetSuit; all other types fall to None,
    /// index 5 in the working lists.
    /// </summary>
    private Card.Suit GetWorkingCardSuit(Card.Type type)
    {
        switch (type)
        {
            case Card.Type.EternalPalace:
            case Card.Type.OldMansPass:
                return Card.Suit.Library;

            case Card.Type.CitadelOfTheProphets:
            case Card.Type.BloodTearSpring:
                return Card.Suit.Garden;

            case Card.Type.AncientDivide:
            case Card.Type.GodsBaths:
                return Card.Suit.Stronghold;

            case Card.Type.GreatLibraryOfAhm:
            case Card.Type.JinnShackles:
                return Card.Suit.Temple;

            case Card.Type.GoldenZiggurat:
            case Card.Type.Vestibule:
                return Card.Suit.Palace;

            default:
                return Card.Suit.None;
        }
    }

    [Serializable]
    public struct AssetsInfo
    {
        [SerializeField]
        private string _title;
        /// <summary>
        /// CardAvatarLayout passes Title to Localize.SetTerm, so it holds a localization term
        /// rather than display text.
        /// </summary>
        public string Title => _title;

        [SerializeField]
        private string _rule;
        /// <summary>
        /// Converted to a LocalizedString in CardAvatarLayout.Setup before parsing.
        /// </summary>
        public string Rule => _rule;

        [SerializeField]
        private I2.Loc.LocalizedString _description;
        public string Description => _description;

        [SerializeField]
        private Sprite _face;
        /// <summary>
        /// The only member with a setter, so face sprites can be replaced at runtime; as this is a
        /// struct, the change only affects the copy being set unless written back into the list.
        /// </summary>
        public Sprite Face { get { return _face;} set { _face = value;} }

        [SerializeField]
        private Sprite _ruleLogSymbol;
        public Sprite LogRuleSymbol => _ruleLogSymbol;

        [SerializeField]
        private Sprite _buildingActive;
        public Sprite BuildingActive => _buildingActive;

        [SerializeField]
        private Sprite _buildingInactive;
        public Sprite BuildingInactive => _buildingInactive;

        [SerializeField]
        private Sprite _environmentAbove;
        public Sprite EnvironmentAbove => _environmentAbove;

        [SerializeField]
        private Sprite _environmentUnder;
        public Sprite EnvironmentUnder => _environmentUnder;

        [SerializeField]
        private Sprite _tooltipPicture;
        public Sprite TooltipPicture => _tooltipPicture;
    }
}
