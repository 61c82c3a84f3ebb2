/*
 * Runs the mission system as a singleton that survives scene loads. Awake builds one Mission
 * component per entry in missions and sorts them into active and inactive pools by their stored
 * state. Inactive missions are queued in random order, with normal and daily missions kept apart.
 * Gameplay reports progress through Fetch and Fetch2, which only reach active missions. Claiming
 * or skipping sends a mission to the tail of its queue, and GetNewMission refills the freed slot.
 * Daily missions are unlocked and refreshed only from network time, and each daily draw uses up a
 * quota or a Facebook gift ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MissionManager : MonoBehaviour
{
    public LevelUpController LevelUp;

    #region Singleton
    private static MissionManager instance;

    public static MissionManager Singleton
    {
        get
        {
            return instance;
        }
    }
    #endregion

    public int maxMissionNum = 3;

    public MissionModel[] missions;

    private GameObject activeMission;
    private GameObject inactiveMission;

    /// <summary>
    /// Keyed by mission key, and each mission sits in one of the two pools at a time.
    /// </summary>
    private Dictionary<MissionEnum, Mission> activeMissionPool = new Dictionary<MissionEnum, Mission>();
    private Dictionary<MissionEnum, Mission> inactiveMissionPool = new Dictionary<MissionEnum, Mission>();

    /// <summary>
    /// Holds inactive normal missions in the order they are handed out, and Deactive appends to the
    /// tail.
    /// </summary>
    private Queue<Mission> missionQueue = new Queue<Mission>();

    public AudioClip expAudio;

    #region Daily Mission
    /// <summary>
    /// Missions from this key on are daily. Setup decides this by index in missions, while the
    /// event handlers decide it by key, so array order must follow enum order for the two checks to
    /// agree.
    /// </summary>
    private static MissionEnum DailyIdx = MissionEnum.DailyMissionItem1;

    public int maxDailyNum = 1;
    public int defaultDailyNum = 1;

    private int DailyRemainNum
    {
        get
        {
            return xDataPrefs.Get<int>("Mission", "DailyRemainNum");
        }
        set
        {
            // Negative values are ignored, so the quota never goes below zero.
            if (value >= 0)
                xDataPrefs.Set("Mission", "DailyRemainNum", value);
        }
    }
    /// <summary>
    /// Facebook sender IDs waiting to become extra daily missions, used first in, first out.
    /// </summary>
    private List<string> FBDailyList;

    private Queue<Mission> dailyQueue = new Queue<Mission>();
    #endregion

    #region Complete of mission
    /// <summary>
    /// Counts completed missions whose reward has not yet been claimed; OnComplete raises the count
    /// and OnReward lowers it.
    /// </summary>
    private int NormalCompleteNum
    {
        get
        {
            return xDataPrefs.Get<int>("Mission", "NormalCompleteNum");
        }
        set
        {
            xDataPrefs.Set("Mission", "NormalCompleteNum", value);
        }
    }
    private int DailyCompleteNum
    {
        get
        {
            return xDataPrefs.Get<int>("Mission", "DailyCompleteNum");
        }
        set
        {
            xDataPrefs.Set("Mission", "DailyCompleteNum", value);
        }
    }
    #endregion

    #region Mission API
    /// <summary>
    /// Builds a new array on each call from the active pool, filtered by the daily flag.
    /// </summary>
    public Mission[] GetActiveMission(bool isDaily)
    {
        List<Mission> list = new List<Mission>();
        foreach (KeyValuePair<MissionEnum, Mission> m in activeMissionPool)
        {
            if (m.Value.daily == isDaily)
                list.Add(m.Value);
        }
        return list.ToArray();
    }

    /// <summary>
    /// Returns null when the matching queue is empty, or for daily missions when the quota is spent
    /// and no Facebook gift is waiting. A quota draw lowers DailyRemainNum, while a gift draw
    /// instead tags the mission with the sender's ID.
    /// </summary>
    public Mission GetNewMission(bool isDaily)
    {
        Mission mission;
        if (isDaily)
        {
            if (dailyQueue.Count > 0)
            {
                if (DailyRemainNum > 0)
                {
                    mission = dailyQueue.Dequeue();
                    DailyRemainNum--;
                }
                else
                {
                    if (FBDailyList.Count > 0)
                    {
                        mission = dailyQueue.Dequeue();
                        mission.FBID = FBDailyList[0];
                        FBDailyList.RemoveAt(0);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else
            {
                return null;
            }
        }
        else
        {
            if (missionQueue.Count > 0)
            {
                mission = missionQueue.Dequeue();
            }
            else
            {
                return null;
            }
        }
        // 任务初始化
        mission.Activate(true);
        // model存入active
        inactiveMissionPool.Remove(mission.key);
        // Dictionary.Add throws if the key is already active.
        activeMissionPool.Add(mission.key, mission);
        // 重置model在组件树的位置
        mission.transform.parent = activeMission.transform;
        // 返回任务实例
        return mission;
    }
    #endregion

    #region 成就数值重置
    /// <summary>
    /// 重置所有单场类成就数值
    /// </summary>
    public void ResetOne()
    {
        // Clears progress on the per-run missions, each only if it is active and has no reward
        // waiting.
        Reset(MissionEnum.OneMeters);
        Reset(MissionEnum.OneCoins);
        Reset(MissionEnum.OneItems);
        Reset(MissionEnum.OneItemTreasureMap);
        Reset(MissionEnum.OneItemDoubleCoins);
        Reset(MissionEnum.OneItemMagnet);
        Reset(MissionEnum.OneItemShield);
    }
    private void Reset(MissionEnum key)
    {
        if (activeMissionPool.ContainsKey(key))
        {
            activeMissionPool[key].Reset();
        }
    }
    #endregion

    #region 完成数值更新
    /// <summary>
    /// 设置任务的绝对数值
    /// </summary>
    /// <param name="key">任务ID</param>
    /// <param name="total">指定数值</param>
    public void Fetch2(MissionEnum key, float total)
    {
        // Keys that are not active are ignored, and the same holds for Fetch below.
        if (activeMissionPool.ContainsKey(key))
        {
            activeMissionPool[key].Fetch2(total);
        }
    }

    /// <summary>
    /// 对任务数值进行增量更新
    /// </summary>
    /// <param name="key">键值</param>
    /// <param name="delta">增量</param>
    public void Fetch(MissionEnum key, float delta)
    {
        if (activeMissionPool.ContainsKey(key))
        {
            activeMissionPool[key].Fetch(delta);
        }
    }

    /// <summary>
    /// 对成就增量+1
    /// </summary>
    /// <param name="key">键值</param>
    public void Fetch(MissionEnum key)
    {
        Fetch(key, 1.0f);
    }
    #endregion

    #region 领取奖励和跳过任务
    public void Reward(MissionEnum key, Action<int?> onComplete)
    {
        if (activeMissionPool.ContainsKey(key))
        {
            // A null result means no reward was waiting. The mission then stays active, but the
            // callback still runs with null.
            int? r = activeMissionPool[key].Reward();
            if (r != null)
                Deactive(key);

            if (onComplete != null)
                onComplete(r);
        }
    }
    public void Skip(MissionEnum key, Action<int?> onComplete)
    {
        if (activeMissionPool.ContainsKey(key))
        {
            int punish = activeMissionPool[key].GetPriceOfSkip();
            // The coin check runs before the confirmation dialog, and an unaffordable skip returns
            // without calling onComplete.
            if (GamingController.Document.GoldCoins < punish)
            {
                UIAlert.Show("NotEnoughCoins");
                return;
            }
            string content = string.Format(Localization.Localize("SkipMissionConfrom"), punish);
            UIAlert.Show(content, UIABtns.YesNo, idx =>
            {
                // Button index 0 is the confirm choice, and the price is charged later in OnSkip
                // through the mission's callback.
                if (idx == 0)
                {
                    int? r = activeMissionPool[key].Skip();
                    if (r != null)
                        Deactive(key);

                    if (onComplete != null)
                        onComplete(r);
                }
            });
        }
    }
    private void Deactive(MissionEnum key)
    {
        // Moves the mission from active to inactive, reparents it, and queues it again behind
        // every mission already waiting.
        Mission m = activeMissionPool[key];
        // 任务停用
        m.Activate(false);
        // model存入inactive
        activeMissionPool.Remove(key);
        inactiveMissionPool.Add(key, m);
        // 重置model在组件树的位置
        m.transform.parent = inactiveMission.transform;
        // 重新入队
        if (!m.daily)
        {
            missionQueue.Enqueue(m);
        }
        else
        {
            dailyQueue.Enqueue(m);
        }
    }
    #endregion


    #region Daily API
    /// <summary>
    /// 添加FB的礼物任务
    /// </summary>
    public void AddFBDaily(FBGift gift)
    {
        FBDailyList.Add(gift.from_id);
    }
    #endregion

    #region Life Cycle
    /// <summary>
    /// Runs when the app resumes, so a day change during a pause is picked up.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (!isPause)
        {
            CheckDaily();
        }
    }
    /// <summary>
    /// 初始化单例
    /// </summary>
    void Awake()
    {
        // A second copy destroys itself and returns before building anything, which leaves the
        // first copy's missions untouched.
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        activeMission = new GameObject("Mission - Active");
        activeMission.transform.parent = gameObject.transform;
        inactiveMission = new GameObject("Mission - Inactive");
        inactiveMission.transform.parent = gameObject.transform;
        // [不是第一次运行]载入成就数据 -> 初始化成就系统 -> 重置单场成就数值
        InitDB();
        InitMissions();
        ResetOne();
    }

    void InitDB()
    {
        if (!xDataPrefs.Get<bool>("Mission", "IsInited"))
        {
            xDataPrefs.Set("Mission", "IsInited", true);
            xDataPrefs.Save("Mission");
        }
        // Loads the saved gift list, or creates and registers an empty one.
        FBDailyList = xDataPrefs.GetClassInstance<List<string>>("FBDailyList");
        if (FBDailyList == null)
        {
            FBDailyList = new List<string>();
            xDataPrefs.SetClassInstance("FBDailyList", FBDailyList);
        }
    }

    /// <summary>
    /// 初始化成就池和队列
    /// </summary>
    void InitMissions()
    {
        activeMissionPool = new Dictionary<MissionEnum, Mission>();
        inactiveMissionPool = new Dictionary<MissionEnum, Mission>();
        for (int i = 0; i < missions.Length; i++)
        {
            // 取模型
            MissionModel mm = missions[i];
            // 新建组件
            GameObject go = new GameObject(string.Format("Mission{0} - {1}", i, mm.key));
            // 初始化成就
            Mission m = go.AddComponent<Mission>();
            // Each callback is a lambda that forwards to this manager's handlers. The last
            // argument marks entries at or past DailyIdx's index as daily.
            m.Initialize(
                mm,
                (key, msg) => OnComplete(key, msg),
                (key, reward) => OnReward(key, reward),
                (key, punish) => OnSkip(key, punish),
                i >= (int)DailyIdx
            );
            // 唤起成就
            if (m.isActive)
            {
                // model存入active
                go.transform.parent = activeMission.transform;
                activeMissionPool.Add(mm.key, m);
            }
            else
            {
                // model存入inactive
                go.transform.parent = inactiveMission.transform;
                inactiveMissionPool.Add(mm.key, m);
            }
            // 调整命名
            if (m.daily)
                go.name += " - Daily";
        }
        // The queues are built from the inactive pool first, and the empty slots are filled from
        // them afterwards. Daily locks and the day reset are checked last.
        InitMissionQueue();
        InitActiveMission();
        InitActiveDaily();
        CheckDaily();
    }

    void InitMissionQueue()
    {
        // 非每日成就
        inactiveMissionPool.RandomList(arg => !arg.Value.daily).ForEach(obj => {
            missionQueue.Enqueue(obj.Value);
        });
        // 每日成就
        inactiveMissionPool.RandomList(arg => arg.Value.daily).ForEach(obj => {
            dailyQueue.Enqueue(obj.Value);
        });
        Debug.Log("Mission initialized!");
    }
    #endregion

    void InitActiveMission()
    {
        int activeCount = GetActiveMission(false).Length;
        // Fills only the missing slots. With one active mission and maxMissionNum 3, i = 1 and 2
        // draw new missions, and an empty queue leaves a slot empty.
        for (int i = 0; i < maxMissionNum; i++)
        {
            if (i >= activeCount)
            {
                GetNewMission(false);
            }
        }
    }
    void InitActiveDaily()
    {
        int activeCount = GetActiveMission(true).Length;
        for (int i = 0; i < maxDailyNum; i++)
        {
            if (i >= activeCount)
            {
                GetNewMission(true);
            }
        }
    }

    void CheckDaily()
    {
        // The callback gets null when network time is unavailable. Daily missions are then locked,
        // so they cannot progress or be reset.
        NetworkTime.Run(datetime =>
        {
            foreach (KeyValuePair<MissionEnum, Mission> m in activeMissionPool)
            {
                if (m.Value.daily)
                    m.Value.Lock(datetime == null);
            }
            foreach (KeyValuePair<MissionEnum, Mission> m in inactiveMissionPool)
            {
                if (m.Value.daily)
                    m.Value.Lock(datetime == null);
            }
            if (datetime != null)
            {
                DateTime last = xDataPrefs.Get<DateTime>("Mission", "Daily-DateTime"),
                    now = (DateTime)datetime;
                // On a new day, the quota returns to defaultDailyNum and the reset time is stored.
                if (NetworkTime.IsNewDay(last))
                {
                    Debug.Log("Reset daily mission.");
                    // 重置任务剩余配额
                    DailyRemainNum = defaultDailyNum;
                    // 重置重置时间
                    xDataPrefs.Set("Mission", "Daily-DateTime", now);
                    // 重置每日任务
                    foreach (KeyValuePair<MissionEnum, Mission> m in new Dictionary<MissionEnum, Mission>(activeMissionPool))
                    {
                        // Iterates over a copy because Deactive removes entries from
                        // activeMissionPool, and changing a dictionary while enumerating it
                        // throws. Daily missions with a reward waiting stay active so the reward
                        // can still be claimed.
                        if (m.Value.daily && m.Value.reward == -1)
                            Deactive(m.Key);
                    }
                    // Refills the daily slot from the queue using the restored quota.
                    InitActiveDaily();
                }
            }
        });
    }

    // 对应 UIMissionItem 组件
    public object GetMissionStatus(MissionStatus status)
    {
        // Returns boxed values whose type differs by status, or null for any status not listed.
        switch (status)
        {
            case MissionStatus.LevelTag:
                return GamingController.Document.Level;
            case MissionStatus.LevelProgress:
                return GamingController.Document.LevelRate;
            case MissionStatus.TotalComplete:
                return (NormalCompleteNum + DailyCompleteNum);
            case MissionStatus.NormalComplete:
                return NormalCompleteNum;
            case MissionStatus.DailyComplete:
                return DailyCompleteNum;
            case MissionStatus.DailyRemain:
                // Example: a quota of 0, two Facebook gifts and one active daily mission give 3.
                return (DailyRemainNum + FBDailyList.Count + (GetActiveMission(true).Length > 0 ? 1 : 0));
        }
        return null;
    }


    #region 事件处理
    /// <summary>
    /// 任务完成事件
    /// </summary>
    void OnComplete(MissionEnum key, string msg)
    {
		Debug.Log(string.Format("[{0}] Msg: {1}", key, msg));
        if (key >= DailyIdx)
        {
            DailyCompleteNum++;
        }
        else
        {
            NormalCompleteNum++;
        }

        UIBanner.Show(msg);
    }
    /// <summary>
    /// 任务领取事件
    /// </summary>
    void OnReward(MissionEnum key, int reward)
    {
		Debug.Log(string.Format("[{0}] Reward: {1}", key, reward));
        string unit;
        if (key >= DailyIdx)
        {
            // Daily missions pay gold coins. Normal missions pay EXP, and a level change across
            // the payout opens the level-up popup.
            DailyCompleteNum--;
            unit = Localization.Localize("Coins");
            GamingController.Document.GoldCoins += reward;
        }
        else
        {
            NormalCompleteNum--;
            unit = Localization.Localize("EXP");
            // Level is read before and after adding EXP, so a rise from 4 to 5 shows the popup
            // with 4 and 5.
            int pre = GamingController.Document.Level;
            GamingController.Document.EXP += reward;

            AudioController.PlayEffect(expAudio);

            int cur = GamingController.Document.Level;
            if (cur > pre)
            {
                LevelUp.Show(pre, cur);
            }
        }

        UIBanner.Show(string.Format(Localization.Localize("GetMissionRewards"), reward, unit));
    }
    /// <summary>
    /// 任务跳过事件
    /// </summary>
    void OnSkip(MissionEnum key, int punish)
    {
		Debug.Log(string.Format("[{0}] Skip: {1}", key, punish));

        // Skip already checked the price against the balance before confirmation.
        GamingController.Document.GoldCoins -= punish;
    }
    #endregion
}
