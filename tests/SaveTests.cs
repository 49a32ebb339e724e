/*
 * Checks a save round trip. A GameplaySaveData is built by hand, written with GameSaveManager
 * under "__Saved" and "a_auto", and read back after persistentDataPath is set again to stand for a
 * restart. Control, deck size, hand, last played card, round scores, relics and buildings are then
 * compared one by one. A final step checks that an empty stored value makes Read return false.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void AutosaveWrittenThroughGameSaveManagerReadsBackAfterARestart()
    {
        Engine.Reset();
        // A random temp folder keeps this test's PlayerPrefs file apart from other runs.
        string folder = Path.Combine(Path.GetTempPath(), "save-test-" + Path.GetRandomFileName());
        Application.persistentDataPath = folder;
        var data = new GameplaySaveData { playerMainId = 1, control = new GameplayControl { PlayerActiveId = 1, Round = 2, Turn = 3 }, deck = new Deck() };
        // The deck is generated so that its card count can be compared after the read.
        data.deck.Generate();
        data.player[0] = new PlayerData { ProfileId = 1, Hand = new List<Card> { new Card(Card.Type.Molehill) }, LastPlayed = new Card(Card.Type.SkyPillars) };
        data.player[0].ScoreForRound[1] = 12;
        data.player[1] = new PlayerData { ProfileId = 3, MapSide = 1, Relics = new List<Card> { new Card(Card.Type.KingsNest) } };
        data.countries[0] = new CountrySaveData();
        data.countries[0].Buildings.Add(new BuildingData { SlotId = 4, CardType = Card.Type.SkyPillars, IsRelic = true });
        data.countries[1] = new CountrySaveData();

        Assert.True(GameSaveManager.Write(data, "__Saved", "a_auto", 1));
        // Two SkyPillars cards are saved, yet the PlayerPrefs file does not contain that name as
        // text.
        Assert.DoesNotContain("SkyPillars", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.json")));
        // Setting the path again makes PlayerPrefs reload from the file, so the read does not rely
        // on values already held in memory.
        Application.persistentDataPath = folder;   // PlayerPrefs read anew from the file, as at the next start

        Assert.True(GameSaveManager.Read(out GameplaySaveData back, "__Saved", "a_auto"));
        Assert.Equal((1, 2, 3), (back.control.PlayerActiveId, back.control.Round, back.control.Turn));
        Assert.Equal(data.deck.Cards.Count, back.deck.Cards.Count);
        Assert.Equal(Card.Type.Molehill, back.player[0].Hand[0].type);
        // LastPlayed is checked by its suit, which must match the suit Card.GetSuit derives from
        // the saved type.
        Assert.Equal(Card.GetSuit(Card.Type.SkyPillars), back.player[0].LastPlayed.suit);
        Assert.Equal(12, back.player[0].ScoreForRound[1]);
        Assert.Equal(Card.Type.KingsNest, back.player[1].Relics[0].type);
        Assert.Equal(4, back.countries[0].Buildings[0].SlotId);
        Assert.True(back.countries[0].Buildings[0].IsRelic);

        // Data that is empty fails the read; it throws nothing.
        PlayerPrefs.SetString("a_auto", string.Empty);
        Assert.False(GameSaveManager.Read(out back, "__Saved", "a_auto"));
    }
}
