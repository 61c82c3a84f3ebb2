/*
 * Tracks one multi-step achievement: its current progress, the index of the next target and a
 * report state for each target, each written through xDataPrefs under key-C, key-S and key-R{i}. A
 * progress update crosses any targets it has reached, in order, marks each one pending and
 * notifies the manager. It then tries to report pending steps to the platform service, and a step
 * that reports successfully is marked -1.
 */
using System;
using UnityEngine;

public class Achievement : MonoBehaviour
{
	public AchievementEnum key;
	public int[] targets;
	public string[] ids;
	public int step; // 0(on first complete), 1(on sec complete)...
	public float current;
	public int[] reports;
	// 0(none), 1(pending), -1(reported), Report Method

	private Action<AchievementEnum, string> onComplete;
	private Action<AchievementEnum, string, string> onReport;

	public bool isComplete
	{
		get
		{
			return current >= targets[targets.Length - 1];
		}
	}

	public string Description
	{
		get
		{
			return string.Format(Localization.Localize("A-" + key.ToString()), targets[Mathf.Min(step, targets.Length - 1)]);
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
			xDataPrefs.Set("Achievement", key + "-S", step);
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
			xDataPrefs.Set("Achievement", key + "-C", current);
		}
	}
	public void Initialize(AchievementModel _model, Action<AchievementEnum, string> _onComplete, Action<AchievementEnum, string, string> _onReport)
	{
		key = _model.key;
		targets = _model.targets;
		ids = _model.ids;
		onComplete = _onComplete;
		onReport = _onReport;

		Init();
	}

	private void Init()
	{
		step = xDataPrefs.Get<int>("Achievement", key + "-S");
		current = xDataPrefs.Get<float>("Achievement", key + "-C");
		reports = new int[targets.Length];
		for (int i = 0; i < reports.Length; i++)
		{
			reports[i] = xDataPrefs.Get<int>("Achievement", key + "-R" + i);
		}
	}

	public void Fetch2(float total)
	{
		doFetch(0, total);
	}

	public void Fetch(float delta)
	{
		doFetch(delta, _current);
	}

	/// <summary>
	/// Example: with targets {10, 50, 100} and current 8, Fetch(5) makes current 13, marks step 0
	/// pending and advances step to 1. Since 50 is not reached, the loop stops. Fetch2 overwrites
	/// current, so it can also lower it.
	/// </summary>
	private void doFetch(float delta, float total)
	{
		if (isComplete)
		{
			return;
		}

		if (delta == 0 && total == _current)
		{
			return;
		}

		if (delta != 0)
		{
			_current += delta;
		}
		else
		{
			_current = total;
		}

		while (_step < targets.Length && _current >= targets[_step])
		{
			Debug.Log(string.Format("[{2}/{3}] Achievement[{0}] {1} is complete.", (int)key, key, _step + 1, targets.Length));
			setReport(_step, 1); // mark the report

			// Exceptions from the callback are swallowed, so the remaining reached targets are
			// still marked.
			try
			{
				onComplete(key, Description);
			}
			catch { }
			// Advanced after the callback, so Description names the target just reached.
			_step++;
		}

		Report();
	}

	public void Report()
	{
		// When the player is not logged in, nothing is sent. Pending steps stay at 1 and are tried
		// again on a later call.
		if (GameCenterInitialize.IsLoggedIn)
		{
			for (int i = 0; i < reports.Length; i++)
			{
				if (reports[i] == 1) // PROGRESS (0: no need, 1: pending)
				{
					// The value is copied because the callback can run after the loop has moved
					// on, and every closure would otherwise share the final i.
					int idx = i;
					string id = ids[i];

					try
					{
						GameCenterInitialize.Singleton.ReportProgress(id, 100, delegate(bool result)
						{
							if (result)
							{
								Debug.Log("Successfully reported progress of " + id);
								Debug.Log(string.Format("[{2}/{3}] Achievement[{0}] {1} reported.", (int)key, key, idx + 1, targets.Length));
								setReport(idx, -1);
								try
								{
									onReport(key, Description, id);
								}
								catch { }
							}
							else
							{
								Debug.Log("Failed to report progress of " + id);
							}
						});
					}
					catch { }
				}
			}
		}
	}

	private void setReport(int idx, int val)
	{
		reports[idx] = val;
		xDataPrefs.Set("Achievement", key + "-R" + idx, val);
	}
}
