/*
 * Scene-level holder for the active player profile, the guest profile, the item libraries and the
 * titles config. Other code reaches it through the lazily found Instance.
 */
#region Using Directives

using System.Linq;
using UnityEngine;

#endregion //Using Directives

public class ProfilesManager : MonoBehaviour
{
    public ProfileItemsLibrary      Portraits;

    //The profile used by player
    [Header("Profiles")]
    [SerializeField]
    private Profile activePlayerProfile;

    [SerializeField]
    private Profile guestProfile; 			//The profile of a Guest

	public Profile		ActivePlayerProfile	{ get { return activePlayerProfile; } }
	public Profile		GuestProfile		{ get { return guestProfile; } }
	/// <summary>
	/// Searches the child hierarchy on every access and returns a new array each time.
	/// </summary>
	public Profile[]	Profiles		{ get { return GetComponentsInChildren<Profile>(); } }

	public ProfileItemsLibrary	Frames;
	public LevelsTitlesConfig	Titles;
	
    private static ProfilesManager instance;

	public static ProfilesManager Instance
	{
	    get
	    {
	        if (instance != null)
	        {
	            return instance;
	        }

	        // If none exists, this returns null and the search runs again on the next access.
	        instance = FindObjectOfType<ProfilesManager>();

	        return instance;
	    }
	}

	public Profile Find(int profileId)
	{
		// Returns null when no child profile matches; if several match, the first one found wins.
		return GetComponentsInChildren<Profile>().FirstOrDefault(x => x.Id == profileId);
	}
}
