/*
 * Survives scene loads and starts an analytics session in Start. It forwards application pause,
 * resume and quit to the SDK, and when Escape is pressed it reports a finished level before
 * quitting.
 */
using UnityEngine;
using Umeng;

public class UmengManager : MonoBehaviour
{
    static string appkey;
    static string platform;

    void Awake()
    {
        DontDestroyOnLoad(this.transform.gameObject);
    }

    void Start()
    {
        appkey = "YOUR_UMENG_APPKEY";
        platform = "Android";
        Debug.Log("初始化友盟成功,appkey:" + appkey);
        Analytics.StartWithAppKeyAndChannelId(appkey, platform);
        Analytics.SetLogEnabled(true);//输出友盟日志
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GA.FinishLevel("your level ID");
            Application.Quit();
        }
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Analytics.onPause();
        }
        else
        {
            Analytics.onResume();
        }
    }

    void OnApplicationQuit()
    {
        Analytics.onKillProcess();
    }
}
