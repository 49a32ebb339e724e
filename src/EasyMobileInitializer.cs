using EasyMobile;
using UnityEngine;

public class EasyMobileInitializer : MonoBehaviour
{
    /// <summary>
    /// Check it 'cause
    /// Awake() is called when the script instance is being loaded
    /// Start() is called on the frame when a script is enabled just before any of the Update methods are called for the first time
    /// </summary>
	private void Awake() 
	{
        // Done in Awake so components calling Easy Mobile in Start find it ready; the check avoids
        // initializing twice.
        if (! RuntimeManager.IsInitialized())
			RuntimeManager.Init();
    }
}
