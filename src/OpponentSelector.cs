/*
 * Starts an AI game against the assigned opponent profile.
 */
using UnityEngine;

public class OpponentSelector : MonoBehaviour
{
    public Profile OpponentProfile;

    public void OpponentAccept()
    {
        GameController.Instance.AIStart(OpponentProfile);
    }
}
