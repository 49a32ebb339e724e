using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Ends a round on the map: for the main player, then the opponent, the camera looks at the
/// player's country and each scoring building flashes with its score on the HUD log. The score
/// flashes stay until the log hides. RoundOutroEnded fires after EndingTime.
/// </summary>
public class RoundOutroController : MonoBehaviour
{
    public Action RoundOutroEnded;
    [Header("Appearance")]
    public float LookingTime = 1.5f;
    public float ScoreFlashTime = 0.5f;
    public float EndingTime = 2f;

    public void OutroStart(PlayerController playerMain, PlayerController opponent)
    {
        StartCoroutine(Outro(new PlayerController[] { playerMain, opponent }));
    }

    private IEnumerator Outro(PlayerController[] players)
    {
        MapController map = GameplayController.Instance.map;
        foreach (PlayerController player in players)
        {
            map.LookAtCountry(player.MapSide);
            yield return new WaitForSeconds(LookingTime);

            TableInformation tableInfo = GameplayController.Instance.Hud.Info[player.MapSide].TableInfo;
            for (int i = 0; i < tableInfo.GetEntriesNumber(); ++i)
            {
                LogEntryController entry = tableInfo.GetEntry(i);
                if (entry.ScoreVfxShow())
                {
                    map.BuildingFlash(entry.CardType);
                    yield return new WaitForSeconds(ScoreFlashTime);
                }
            }
        }

        yield return new WaitForSeconds(EndingTime);

        map.LookAtCountry(players[0].MapSide);
        RoundOutroEnded();
    }
}
