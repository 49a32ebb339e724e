using UnityEngine;

/// <summary>
/// Plays the music and the sound effects at the levels held in the app settings. Each sound gets
/// its own AudioSource on this object the first time it plays, so sounds can overlap.
/// </summary>
public class AudioManager : MonoBehaviour
{
    [System.Serializable]
    public class Sfx
    {
        public AudioClip Clip;

        private AudioSource source;

        /// <summary>
        /// Plays after delay seconds; zero or a negative delay plays at once.
        /// </summary>
        public void Play(float delay = 0.0f)
        {
            if (source == null)
            {
                source = Instance.gameObject.AddComponent<AudioSource>();
                source.clip = Clip;
            }

            source.volume = AppController.Instance.Settings.current.soundLevel;

            if (delay > 0.0f)
                source.PlayDelayed(delay);
            else
                source.Play();
        }
    }

    /// <summary>
    /// Finds the scene instance on first use and caches it. It stays null if there is none.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            if (instance != null)
            {
                return instance;
            }

            instance = FindObjectOfType<AudioManager>();
            return instance;
        }
    }

    private static AudioManager instance;

    [Header("Music")]
    public AudioSource Music;

    [Header("UI")]
    public Sfx Click = new Sfx();
    public Sfx Back = new Sfx();
    public Sfx Tick = new Sfx();
    public Sfx Toggle = new Sfx();
    public Sfx PanelSwooshIn = new Sfx();
    public Sfx PanelSwooshOut = new Sfx();
    public Sfx ItemBuy = new Sfx();
    public Sfx ItemSelect = new Sfx();
    public Sfx OpponentSelect = new Sfx();

    [Header("Cards")]
    public Sfx CardPick = new Sfx();
    public Sfx CardDrop = new Sfx();
    public Sfx CardGet = new Sfx();
    public Sfx CardSelection = new Sfx();
    public Sfx RelicSelection = new Sfx();
    public Sfx DiscardSelection = new Sfx();
    public Sfx BuildingSpawn = new Sfx();

    [Header("Gameplay")]
    public Sfx RoundStarting = new Sfx();
    public Sfx MapWiping = new Sfx();
    public Sfx HudEntering = new Sfx();
    public Sfx HudExiting = new Sfx();
    public Sfx HudScoreChange = new Sfx();
    public Sfx HudScoreFlash = new Sfx();
    public Sfx Win = new Sfx();
    public Sfx Lose = new Sfx();
    public Sfx Draw = new Sfx();

    [Header("Notifications")]
    public Sfx QuestProgressNotification = new Sfx();
    public Sfx UnlockNotification = new Sfx();
    public Sfx AchievementNotification = new Sfx();

    public void MusicPlay()
    {
        MusicVolumeUpdate();
        Music.Play();
    }

    public void MusicVolumeUpdate()
    {
        Music.volume = AppController.Instance.Settings.current.musicLevel;
    }
}
