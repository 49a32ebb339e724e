/*
 * Keeps a UI component subscribed to one Profile's data-change, frame-flash and portrait-flash
 * events, and forwards each to an abstract handler that a derived display implements. The Profile
 * setter, Awake and OnDestroy together keep at most one subscription, always to the current
 * profile. OnEnable also calls the data-change handler, so the view is current whenever it is
 * shown.
 */
#region Using Directives

using UnityEngine;

#endregion //Using Directives

public abstract class ProfileListener : MonoBehaviour
{
	[SerializeField]
	private Profile profile;					//A reference to target profile

	public Profile Profile
	{
		get
		{
			return profile;
		}

		set
		{
			// Unsubscribe before swapping, or the old profile would keep calling this listener.
			Unregister();
			profile = value;
			Register();
		}
	}
	

	protected virtual void Awake()
	{
		// A profile set before Awake is already registered; this keeps it to one subscription.
		Unregister();
		Register();
	}

	private void OnEnable()
	{
		OnProfileDataChange();
	}
	
	protected virtual void OnDestroy()
	{
		Unregister();
	}

	private void Register()
	{
		// A null profile leaves the listener with no subscriptions; the handlers then fire only
		// through OnEnable.
		if (profile != null)
		{
			profile.OnProfileDataChanged += OnProfileDataChange;
			profile.OnFrameFlash += OnFrameFlash;
			profile.OnPortraitFlash += OnPortraitFlash;
		}
	}

	private void Unregister()
	{
		if (profile != null)
		{
			profile.OnProfileDataChanged -= OnProfileDataChange;
			profile.OnFrameFlash -= OnFrameFlash;
			profile.OnPortraitFlash -= OnPortraitFlash;
		}
	}

	protected abstract void OnProfileDataChange();

	protected abstract void OnFrameFlash();

	protected abstract void OnPortraitFlash();
}
