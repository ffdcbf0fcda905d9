/*
 * Drives one race round: Start records the player car's spawn pose and applies the saved skin,
 * StartGame unfreezes the player and AI cars, and RemoveCar handles each car that drops out. The
 * round ends either when the player's car is removed or when no AI car remains active; both paths
 * increase the saved progress and show the rank screen after 1.5 seconds. ResetGame returns
 * everything to the starting pose and destroys the spawned effects. Interstitial ads are shown at
 * most once per spacing window, which NextCanShowInterstitialTime tracks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public float ShowRewardInterstitialTimeSpace = 60;
    public float ShowInterstitialTimeSpace = 30;
    public float NextCanShowInterstitialTime = 0;

    public CarController user_car;
    public CarsManager carsManager;
    public GameObject winEffect;
    public GameObject DeathEffect;

    public bool IsPlaying = false;
    private Vector3 startPos;
    private Vector3 startEulerAngles;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;

        LocalDataManager.instance.InitLocalData();

        EventManager.On(ListenerType.USE_SKIN, UseSkin);
        // A watched rewarded video grants its reward and holds interstitials back for a while.
        IronSourceEvents.onRewardedVideoAdRewardedEvent += (placement) =>
        {
            NextCanShowInterstitialTime = Time.time + ShowRewardInterstitialTimeSpace;
            EventManager.Send(ListenerType.REWARD_AD_COMPLETE);
        };

        startPos = user_car.transform.position;
        startEulerAngles = user_car.transform.eulerAngles;
        // Applies the saved skin model half a second after Start instead of immediately.
        Invoke("InitUserCar", 0.5f);
    }

    public void ResetGame()
    {
        user_car.gameObject.SetActive(true);
        user_car.transform.position = startPos;
        user_car.transform.eulerAngles = startEulerAngles;

        MapManager.instance.ResetMap();

        MainUI.instance.Show();
        user_car.GetComponent<Rigidbody>().isKinematic = true;
        this.IsPlaying = false;

        carsManager.ResetCar();

        // RemoveCar only collects death and win effects, so those left from the last round are
        // destroyed here.
        effects.ForEach(item => Destroy(item));
        effects.Clear();
    }

    public void TryStartGame()
    {
        // Starts only while the main UI's view child is shown and no round is running, so repeated
        // taps cannot restart a race in progress.
        if (MainUI.instance.transform.Find("view").gameObject.activeSelf && !IsPlaying) {
            StartGame();
        }
    }

    public void StartGame()
    {
        MainUI.instance.Hide();
        user_car.GetComponent<Rigidbody>().isKinematic = false;
        this.IsPlaying = true;

        carsManager.StartGame();

        if (!IronSource.Agent.isInterstitialReady()) {
            IronSource.Agent.loadInterstitial();
        }
    }

    public void RemoveCar(GameObject car)
    {
        // Ignores removals outside a round and cars that are already inactive, so one car cannot
        // spawn effects or end the round twice.
        if (!this.IsPlaying) {
            return;
        }

        if (!car.activeSelf) {
            return;
        }

        car.SetActive(false);
        GameObject effect = GameObject.Instantiate(DeathEffect);
        effect.transform.position = car.transform.position;
        effects.Add(effect);

        if (car.GetComponent<UserCarController>()) {
            this.IsPlaying = false;

            car.SetActive(false);
            LocalDataManager.instance.CarProgress++;
            Invoke("ShowRank", 1.5f);
        }
        else {
            if (carsManager.IsGameOver()) {
                user_car.GetComponent<Rigidbody>().isKinematic = true;
                this.IsPlaying = false;

                LocalDataManager.instance.CarProgress++;
                GameObject win = GameObject.Instantiate(winEffect);
                win.transform.position = user_car.transform.position;
                effects.Add(win);
                Invoke("ShowRank", 1.5f);
            }
        }
    }

    private void ShowRank()
    {
        int rank = carsManager.GetRank();
        GameOverUI.instance.Show(rank);

        if (IronSource.Agent.isInterstitialReady()) {
            // With the default 30-second spacing, an interstitial shown at time 100 blocks another
            // until after 130, and a rewarded video at time 100 pushes that limit past 160.
            if (Time.time > NextCanShowInterstitialTime) {
                IronSource.Agent.showInterstitial();
                NextCanShowInterstitialTime = Time.time + ShowInterstitialTimeSpace;
            }
        }
    }

    public void UseSkin()
    {
        InitUserCar();
    }

    public void InitUserCar()
    {
        int skinId = LocalDataManager.instance.SkinId;
        GameObject modelPrefab = GameObject.Instantiate(Resources.Load<GameObject>("Car/Car_" + skinId));
        user_car.UpdateModel(modelPrefab);
    }

    private List<GameObject> effects = new List<GameObject>();
    // Update is called once per frame
    void Update()
    {

    }
}
