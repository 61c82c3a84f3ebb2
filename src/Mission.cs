/*
 * Tracks one mission's progress through a series of steps, with each step's target and reward
 * paired by index. Every change is stored under the "Mission" section of xDataPrefs, keyed by the
 * mission key. Progress arrives through Fetch or Fetch2, and reaching the step's target records
 * the step in reward and calls the completion callback. Reward then pays out and advances the
 * step, or Skip advances it for half the step's reward. A reward of -1 means nothing is waiting,
 * and progress is frozen while a reward waits or the mission is inactive or locked.
 */
using UnityEngine;
using System;

public class Mission : MonoBehaviour
{
    public MissionEnum key;
    public bool daily;
    public bool isLock;

    public bool isActive;
    public int[] targets;
    public int[] rewards;
    public int step;
    public float current;
    public int reward;

    /// <summary>
    /// Setting a non-empty ID stores it and loads the matching Facebook picture into FBImage when
    /// the download callback fires. Null or empty values are ignored.
    /// </summary>
    public string FBID
    {
        get
        {
            return xDataPrefs.Get<string>("Mission", key + "-FBID");
        }
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                xDataPrefs.Set("Mission", key + "-FBID", value);
                InitCoroutine.FetchAndShowRemoteImage(FacebookInitialize.FBImageUrl(value), texture=>{
                    FBImage = texture;
                });
            }
        }
    }
    public Texture2D FBImage;

    Action<MissionEnum, string> onComplete;
    Action<MissionEnum, int> onReward;
    Action<MissionEnum, int> onSkip;

    public string Description
    {
        get
        {
            // Uses the current step's target, so step must stay below targets.Length.
            return string.Format(Localization.Localize("M-" + key), targets[step]);
        }
    }
    public string RateOfProgress
    {
        get
        {
            return string.Format("{0}/{1}", (int)current, targets[step]);
        }
    }
    public string ValueOfReward
    {
        get
        {
            // Empty when no reward is waiting.
            return _reward >= 0 ? GetValueOfReward().ToString() : string.Empty;
        }
    }
    public string PriceOfSkip
    {
        get
        {
            return _step < rewards.Length ? GetPriceOfSkip().ToString() : string.Empty;
        }
    }

    #region Getter and Setter
    /// <summary>
    /// The underscore properties write through to storage on every set. Init fills the plain fields
    /// directly and writes nothing back.
    /// </summary>
    private bool _isActive
    {
        get
        {
            return isActive;
        }
        set
        {
            isActive = value;
            xDataPrefs.Set("Mission", key + "-A", isActive);
        }
    }
    private int _step
    {
        get
        {
            return step;
        }
        set
        {
            step = value;
            xDataPrefs.Set("Mission", key + "-S", step);
        }
    }
    private float _current
    {
        get
        {
            return current;
        }
        set
        {
            current = value;
            xDataPrefs.Set("Mission", key + "-C", current);
        }
    }
    private int _reward
    {
        get
        {
            return reward;
        }
        set
        {
            reward = value;
            xDataPrefs.Set("Mission", key + "-R", reward);
        }
    }

    #endregion

    #region Initialize
    public void Initialize(MissionModel _model, Action<MissionEnum, string> _onComplete, Action<MissionEnum, int> _onReward, Action<MissionEnum, int> _onSkip, bool _daily)
    {
        key = _model.key;
        targets = _model.targets;
        rewards = _model.rewards;
        onComplete = _onComplete;
        onReward = _onReward;
        onSkip = _onSkip;
        // Daily missions start locked, and MissionManager unlocks them once it has network time.
        isLock = daily = _daily;

        Init();
    }
    private void Init()
    {
        isActive = xDataPrefs.Get<bool>("Mission", key + "-A");
        step = xDataPrefs.Get<int>("Mission", key + "-S");
        current = xDataPrefs.Get<float>("Mission", key + "-C");
        // Defaults to -1 so that a mission seen for the first time has no reward waiting.
        reward = xDataPrefs.Get<int>("Mission", key + "-R", -1);
    }
    public void Reset()
    {
        // A completed but unclaimed count is kept, so the waiting reward is not lost.
        if (_reward == -1)
        {
            _current = 0;
        }
    }
    #endregion 
    
    #region Done
    // 会先对新数值进行累加，然后才更新
    public void Fetch2(float total)
    {
        doFetch(0, total);
    }
    public void Fetch(float delta)
    {
        doFetch(delta, _current);
    }
    private void doFetch(float delta, float total)
    {
        // Ignores calls that change nothing, such as a zero delta or a total equal to the current
        // value.
        if (_isActive && _reward == -1 && !isLock && (delta != 0 || total != _current))
        {
            if (delta != 0)
            {
                _current += delta;
            }
            else
            {
                _current = total;
            }
            // Example: targets {100, 500} at step 0 with current 95. Fetch(10) makes current 105,
            // so reward becomes 0 and the callback fires with the description for target 100.
            if (_current >= targets[_step])
            {
                // Complete
                Debug.Log(string.Format(@"[{2}/{3}] Mission[{0}] {1} is complete.", (int)key, key, _step+1, targets.Length));
                _reward = _step;
				// A failing callback is swallowed, so the stored completion still stands.
				try {
					onComplete(key, Description);
				} catch{}
            }
        }
    }
    /// <summary>
    /// 获取领奖值
    /// </summary>
    /// <returns></returns>
    public int GetValueOfReward()
    {
        return rewards[_reward];
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public int? Reward()
    {
        if (_reward != -1)
        {
            int r = GetValueOfReward();
            Debug.Log(string.Format(@"[{2}/{3}] Mission[{0}] {1} reward [{4}].", (int)key, key, _step + 1, targets.Length, r));
            _reward = -1;
            // Progress is not cleared between steps, so current carries over toward the next
            // target. Only after the last step do step and current return to 0; with two targets,
            // claiming step 1 wraps to step 0.
            _step++;
            if (_step >= targets.Length)
            {
                _current = 0;
                _step = 0;
            }

            try {
                onReward(key, r);
            } catch {}

            return r;
        }
        return null;
    }
    public int GetPriceOfSkip()
    {
        // Integer division rounds down, so a reward of 25 costs 12.
        return rewards[_step] / 2;
    }
    public int? Skip()
    {
        // Skipping is refused while a reward waits, so a completed step has to be claimed instead.
        if (_reward == -1)
        {
            int p = GetPriceOfSkip();
            Debug.Log(string.Format(@"[{2}/{3}] Mission[{0}] {1} skip [{4}].", (int)key, key, _step + 1, targets.Length, p));
            _step++;
            if (_step >= targets.Length)
            {
                _current = 0;
                _step = 0;
            }

            try {
                onSkip(key, p);
            } catch {}

            return p;
        }
        return null;
    }
    #endregion

    #region Daily API
    public void Activate(bool val)
    {
        _isActive = val;
    }
    public void Lock(bool val)
    {
        isLock = val;
    }
    #endregion
}
