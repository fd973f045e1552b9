using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The app object of the Startup scene: it lives across scenes, builds the services in Awake from its scene links,
/// holds the player data, the config and the current stage, and ticks the update system.
/// </summary>
public class BaseApp : MonoBehaviour
{
    [SerializeField]
    private RectTransform baseLayer;
    [SerializeField]
    private RectTransform uiLayer;
    [SerializeField]
    private RectTransform topLayer;
    [SerializeField]
    private GameObject globalMask;
    [SerializeField]
    private GameObject alert;
    [SerializeField]
    private Text tips;
    [SerializeField]
    private GameObject transition;
    [SerializeField]
    private Text transitionTips;

    public AudioSystem audioSystem;

    public AppData appData;
    public ConfigData configData;

    public LocalStorageSystem localStorageSystem;
    public AssetSystem assetSystem;
    public PlatformSystem platformSystem;
    public CpsSystem cpsSystem;
    public UpdateSystem updateSystem;
    public TouchSystem touchSystem;
    public LayerSystem layerSystem;
    public AlertSystem alertSystem;
    public TipsSystem tipsSystem;
    public TransitionSystem transitionSystem;
    public DeviceSystem deviceSystem;
    public AdSystem adSystem;

    public BaseStage Stage { get; private set; }

    protected virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);

        appData = new AppData();
        configData = new ConfigData();

        localStorageSystem = new LocalStorageSystem();
        assetSystem = new AssetSystem();
        platformSystem = new PlatformSystem();
        cpsSystem = new CpsSystem();
        updateSystem = new UpdateSystem();
        touchSystem = new TouchSystem();
        layerSystem = new LayerSystem(baseLayer, uiLayer, topLayer, globalMask);
        alertSystem = new AlertSystem(alert);
        tipsSystem = new TipsSystem(tips, updateSystem);
        transitionSystem = new TransitionSystem(transition, transitionTips, updateSystem);
        audioSystem.Init(localStorageSystem);
        deviceSystem = new DeviceSystem(this);
        adSystem = new AdSystem(this);

        // The receivers of the native SDK's messages.
        gameObject.AddComponent<AndroidCallUnityMethod>().app = this;
        gameObject.AddComponent<IosCallUnityMethod>().app = this;
    }

    protected virtual void Start()
    {
    }

    private void Update()
    {
        updateSystem.Update();
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveOfflineTime();
        }
    }

    private void OnApplicationQuit()
    {
        SaveOfflineTime();
    }

    // When the player leaves: the time that GameApp reads (in ticks) for the offline earnings at the next start.
    private void SaveOfflineTime()
    {
        // No stage yet: the player's data is not loaded, and saving it would overwrite the saved one.
        if (Stage == null)
        {
            return;
        }
        appData.userInfo.lastOfflineTime = DateTime.Now.Ticks;
        new SaveUserInfoCmd(this as GameApp).Send();
    }

    /// <summary>
    /// Stops the current stage (its mediators, systems and itself), then runs the new one: DoInit, and once the
    /// promise of its DoInit resolves, DoStart of the stage, its systems and their mediators.
    /// </summary>
    public void RunWithStage(BaseStage stage, IData data)
    {
        if (Stage != null)
        {
            Stage.StopAll();
        }
        Stage = stage;
        stage.app = this as GameApp;
        stage.stageData = data;
        stage.DoInit().Then(() =>
        {
            if (Stage == stage)
            {
                stage.StartAll();
            }
        }).Catch(e => AppLog.Log(e));
    }
}
