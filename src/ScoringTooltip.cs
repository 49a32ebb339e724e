/*
 * Shows both players' profiles and per-round scores, read from GameplayController when Show is
 * called. While enabled it subscribes FingerUp, so the next finger release hides it, and it
 * unsubscribes when disabled.
 */
using Lean.Touch;
using UnityEngine;

public class ScoringTooltip : MonoBehaviour {
	public ProfileInfoDisplay player0Info;
	public ProfileInfoDisplay player1Info;
	public UIRoundScore Round0Score;
	public UIRoundScore Round1Score;


	public void Show() {
		Refresh(GameplayController.Instance.Round, GameplayController.Instance.PlayerMain, GameplayController.Instance.Opponent);
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	private void Refresh(int round, PlayerController player0, PlayerController player1) {
		player0Info.SetPlayerProfile(player0.profile);
		player1Info.SetPlayerProfile(player1.profile);

		// The first argument is true only once round is past that index: with round 1, Round0Score
		// gets true and Round1Score gets false.
		Round0Score.Show(round > 0, player0.ScoreForRound[0], player1.ScoreForRound[0]);
		Round1Score.Show(round > 1, player0.ScoreForRound[1], player1.ScoreForRound[1]);
	}

	private void FingerUp(LeanFinger finger) {
		Hide();
	}

	private void OnEnable() {
		GameplayController.OnFingerUpGameplay += FingerUp;
	}

	private void OnDisable() {
		GameplayController.OnFingerUpGameplay -= FingerUp;
	}
}
