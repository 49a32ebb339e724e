using UnityEngine;

public class AppController : MonoBehaviour
{    
    public AppSettings Settings;

    static AppController instance;
    public static AppController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("AppController(CreateAutomaticallyFromScript(Empty ERROR)").AddComponent<AppController>();
                return instance;
            }
            
            return instance;
        }
    }

    bool isNotch = true;
    public bool IsNotch
    {
        get
        {
            return isNotch;        
        }
    }

    public void MinimizeApp()
    {
#if !UNITY_EDITOR && UNITY_ANDROID
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call<bool>("moveTaskToBack", true);
#endif
    }

    public void QuitApp()
    {
        Application.Quit();
    }

    private void Awake()
    {
        instance = this;

        // setup target frame rate
        Application.targetFrameRate = 60;
        
        Input.multiTouchEnabled = false;
        SettingsInit();

        AudioManager.Instance.MusicPlay();
    }

    private void SettingsInit()
    {
        Settings = new AppSettings();
        if(Settings.Load() == false)
        {
            Settings.Save();
        }
    }
}
