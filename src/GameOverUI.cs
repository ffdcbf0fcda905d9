/*
 * Runs the end-of-round panel. Show fills in the rank, gold reward and collection progress, then
 * listens for the rewarded-ad completion event until Hide. Button handlers either credit base gold
 * or start an ad, with RewardId recording which reward the completion should grant. Update
 * animates the progress bar toward its target and, once the collection is full, picks a random
 * skin that is not yet paid off as an ad reward. Every reward path ends with Hide and
 * GameManager.ResetGame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{
    public static GameOverUI instance;
    private GameObject view;
    public Text RankText;//排名
    public Scrollbar CarProgress;//小车收集
    public Text CarProgressText;
    public GameObject Gold;//金币奖励
    public Text GoldText;//金币多少
    public GameObject Reward3;
    public Text NormalReward;//普通奖励
    public GameObject RewardCar;
    public Image CarImage;

    /// <summary>
    /// Set once the reward car is chosen; it stops Update from animating or picking again.
    /// </summary>
    bool targetProgressIsComplete;//小车是否吃到三个了
    float targetProgress;//小车收集进度
    int m_rank;
    int rewardCarId;//奖励小车的id

    /// <summary>
    /// When the ad completion event arrives, 1 selects triple gold and 2 selects the reward car.
    /// </summary>
    int RewardId;

    public void Show(int rank)
    {
        view.SetActive(true);
        SetData(rank);

        // Subscribed only while the panel is shown, so completions while it is hidden are not
        // handled here.
        EventManager.On(ListenerType.REWARD_AD_COMPLETE, rewardAdComplete);
    }

    public void Hide()
    {
        view.SetActive(false);
        EventManager.Off(ListenerType.REWARD_AD_COMPLETE, rewardAdComplete);
    }
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        view = transform.Find("view").gameObject;

    }



    /// <summary>
    /// Rank 1 gives 60, rank 5 gives 20 and rank 7 gives 0; lower ranks go negative.
    /// </summary>
    int GetGold(int rank)
    {
        return 20 + (5 - rank) * 10;
    }

    //设置ui数据
    void SetData(int rank)
    {
        RewardCar.SetActive(false);
        targetProgressIsComplete = false;

        this.m_rank = rank;
        //名次
        RankText.text = "第" + rank + "名";
        //小车收集
        float carprogress = LocalDataManager.instance.CarProgress;
        // The collection needs three. The bar starts one step behind the stored value so Update
        // can animate the latest gain; a stored value of 2 moves the bar from one third to two
        // thirds.
        targetProgress = carprogress / 3;
        float nowprogress = (carprogress - 1) / 3;
        CarProgress.size = nowprogress;

        float jindu = 100 * targetProgress;
        this.CarProgressText.text = jindu.ToString("f2") + "%";

        //金币
        int gold = GetGold(rank);
        GoldText.text = "x" + gold;

        // Zero gold hides both gold rewards and relabels the normal button.
        if (gold == 0)
        {
            Gold.SetActive(false);
            Reward3.SetActive(false);
            NormalReward.text = "返回主页";
        }
        else
        {
            Gold.SetActive(true);
            Reward3.SetActive(true);
            NormalReward.text = "单倍领取";
        }



    }

    public void OnClickReward3()
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            RewardId = 1;
            IronSource.Agent.showRewardedVideo();
        }
    }

    void rewardAdComplete()
    {
        // RewardId holds the value set by the last ad button, so it decides which reward this
        // completion pays.
        Debug.Log(RewardId);
        switch (RewardId)
        {
            //3倍奖更
            case 1:
                ShowAdFinish();
                break;
            //下个小车奖励
            case 2:
                ShowAdCar();
                break;
        }
    }



    public void ShowAdFinish()
    {
        int gold = GetGold(m_rank);
        // Triple payout: rank 1 yields 180.
        gold *= 3;
        LocalDataManager.instance.Gold += gold;
        //关闭ui开始新游戏
        Hide();
        GameManager.instance.ResetGame();
    }

    //看广告额外获得小车
    public void ShowAdCar()
    {
        SkinConfig config = ConfigManager.instance.GetSkinConfigById(rewardCarId);
        // Setting useGold to CostGold marks the skin as fully paid, which is the same test
        // SkinItem uses to unlock.
        LocalDataManager.instance.getSkinDataById(rewardCarId).useGold = config.CostGold;
        LocalDataManager.instance.SaveSkinData();

        LocalDataManager.instance.SkinId = rewardCarId;
        Umeng.Analytics.Event("unlock_skin", "skin_" + rewardCarId);

        GameManager.instance.InitUserCar();

        //关闭ui开始新游戏
        Hide();
        GameManager.instance.ResetGame();
        ShopUI.instance.UpdateSkinItems();
    }


    //点击跳过领取3倍奖励，获得当前基础值
    public void OnClickSkip()
    {
        //金币奖励
        int gold = GetGold(m_rank);
        LocalDataManager.instance.Gold += gold;

        //关闭ui开始新游戏
        Hide();
        GameManager.instance.ResetGame();
    }
    //点击跳过领取3倍奖励，获得当前基础值
    public void OnClickRewardSkip()
    {

        //金币奖励
        int gold = GetGold(m_rank);
        LocalDataManager.instance.Gold += gold;

        //关闭ui开始新游戏
        Hide();
        GameManager.instance.ResetGame();

    }

    public void OnClickRewardGet()
    {

        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            RewardId = 2;
            IronSource.Agent.showRewardedVideo();
        }

    }



    void ShowRewardCar()
    {
        targetProgressIsComplete = true;


        //获得可能的小车id
        var canGetCarIds = new List<int>();
        // Only skins 1 to 33 are candidates, and only those not fully paid.
        for (int i = 1; i <= 33; i++)
        {
            var skinData = LocalDataManager.instance.getSkinDataById(i);
            var skinConfig = ConfigManager.instance.GetSkinConfigById(i);
            if (skinData.useGold < skinConfig.CostGold)
            {
                canGetCarIds.Add(i);
            }
        }

        // The counter is cleared even when every candidate is already owned and no reward car is
        // shown.
        LocalDataManager.instance.CarProgress = 0;
        if (canGetCarIds.Count == 0)
        {
            return;
        }

        int randomIndex = UnityEngine.Random.Range(0, canGetCarIds.Count);
        int skinId = canGetCarIds[randomIndex];
        rewardCarId = skinId;
        RewardCar.SetActive(true);
        Sprite car = Instantiate(Resources.Load("Skin/Car_" + skinId, typeof(Sprite))) as Sprite;
        CarImage.sprite = car;
    }
    // Update is called once per frame
    void Update()
    {
        if (targetProgressIsComplete)
        {
            return;
        }

        // Scrollbar.size stays within 0 to 1, so with a target of 1 the bar fills at 0.3 per
        // second until the else branch sees it has caught up.
        if (targetProgress > CarProgress.size)
        {
            CarProgress.size += Time.deltaTime * 0.3f;
        }
        else
        {
            if (targetProgress == 1)
            {
                ShowRewardCar();
            }
        }

    }


}
