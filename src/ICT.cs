/*
 * Measures time toward an interval and runs a callback once it has passed, counting either scaled
 * or real time. Nothing here advances by itself: the owner calls Start, then calls Invoke
 * repeatedly, and Invoke fires only while the timer runs unpaused and Elapsed exceeds Interval.
 * The start field marks running versus stopped, and fix carries paused time for both Pause and
 * Pause2. After firing, the type decides whether the timer stops, restarts or closes; once closed,
 * every public call logs an error and returns.
 */
using System;

using UnityEngine;

/// <summary>
/// 타이머 클래스.
/// </summary>
public class ICT
{
	/// <summary>
	/// -1 means stopped; any other value is the time at which the current run began.
	/// </summary>
	private float start = -1F;
	private float interval;
	private Action action;
	private Func<bool> func;
	private ICTType type;
	private bool ignoreTimeScale;

	/// <summary>
	/// While running, fix holds the total paused duration; while paused, it holds the pause moment
	/// minus that total, so each time - fix flip switches between the two forms.
	/// </summary>
	private float fix;
	private bool isPause;
	private bool isPause2;

	/// <summary>
	/// 생성자.
	/// </summary>
	/// <param name="_interval">인터벌 (초).</param>
	/// <param name="_type">타입.</param>
	/// <param name="_ignoreTimeScale">True면 현실시간.</param>
	private ICT(float _interval, ICTType _type, bool _ignoreTimeScale)
	{
		this.interval = _interval;
		this.type = _type;
		this.ignoreTimeScale = _ignoreTimeScale;
	}

	/// <summary>
	/// 생성자.
	/// </summary>
	/// <param name="_interval">인터벌 (초).</param>
	/// <param name="_action">실행할 메서드.</param>
	/// <param name="_type">타입.</param>
	/// <param name="_ignoreTimeScale">True면 현실시간.</param>
	public ICT(float _interval, Action _action, ICTType _type = ICTType.Once, bool _ignoreTimeScale = false) : this(_interval, _type, _ignoreTimeScale)
	{
		this.action = _action;
		this.func = null;

		// A null callback makes the timer closed from the start.
		this.IsClosed = (_action == null);
	}

	/// <summary>
	/// 생성자.
	/// </summary>
	/// <param name="_interval">인터벌 (초).</param>
	/// <param name="_func">실행할 메서드.</param>
	/// <param name="_type">타입.</param>
	/// <param name="_ignoreTimeScale">True면 현실시간.</param>
	public ICT(float _interval, Func<bool> _func, ICTType _type = ICTType.Once, bool _ignoreTimeScale = false) : this(_interval, _type, _ignoreTimeScale)
	{
		this.func = _func;
		this.action = null;

		this.IsClosed = (_func == null);
	}

	private float time
	{
		get
		{
			// Real time keeps counting when Time.timeScale is zero or scaled; Time.time does not.
			return ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		}
	}

	/// <summary>
	/// 닫힘 확인.
	/// </summary>
	public bool IsClosed
	{
		get;
		private set;
	}

	/// <summary>
	/// 작동 여부.
	/// </summary>
	public bool Enabled
	{
		get
		{
			return start != -1F;
		}
		private set
		{
			if (value)
			{
				if (!this.Enabled)
				{
					this.Start();
				}
			}
			else
			{
				if (this.Enabled)
				{
					this.Stop();
				}
			}
		}
	}

	/// <summary>
	/// 일시정지 여부.
	/// </summary>
	public bool Paused
	{
		get
		{
			return isPause;
		}
		private set
		{
			if (value)
			{
				if (!this.Paused)
				{
					this.Pause();
				}
			}
			else
			{
				if (this.Paused)
				{
					this.Start();
				}
			}
		}
	}

	/// <summary>
	/// 지난 시간.
	/// </summary>
	public float Elapsed
	{
		get
		{
			// Example: started at 10, paused at 15 with fix 0, so fix becomes 15; at 20 Elapsed is
			// (20-10)-(20-15)=5 and stays frozen. Resuming at 20 sets fix to 5, so at 22 Elapsed
			// is 12-5=7.
			return this.Enabled ? (this.time - this.start) - ((this.isPause || isPause2) ? this.time - this.fix : this.fix) : 0;
		}
	}

	/// <summary>
	/// 인터벌.
	/// </summary>
	public float Interval
	{
		get
		{
			return this.interval;
		}
	}

	/// <summary>
	/// 닫힘 체크.
	/// </summary>
	/// <returns></returns>
	private bool AlreadyClosed()
	{
		if (IsClosed) Debug.LogError("[ICT] Already Closed!");

		return IsClosed;
	}

	/// <summary>
	/// 재시작.
	/// </summary>
	public void Restart()
	{
		if (this.AlreadyClosed()) return;

		this.Stop();
		this.Start();
	}

	/// <summary>
	/// 시작.
	/// </summary>
	public void Start()
	{
		if (this.AlreadyClosed()) return;

		// A running, unpaused timer is left alone; a paused one resumes rather than resetting
		// start.
		if (!this.Enabled || this.isPause)
		{
			if (this.isPause)
			{
				this.fix = this.time - this.fix;
				this.isPause = false;
			}
			else
			{
				start = this.time;	
			}
		}
	}

	/// <summary>
	/// 정지.
	/// </summary>
	public void Stop()
	{
		if (this.AlreadyClosed()) return;

		if (this.Enabled)
		{
			this.fix = 0F;
			this.isPause = false;
			this.isPause2 = false;

			start = -1F;
		}
	}

	/// <summary>
	/// 일시정지.
	/// </summary>
	public void Pause()
	{
		if (this.AlreadyClosed()) return;

		if (this.Enabled && !this.isPause)
		{
			this.isPause = true;
			this.fix = this.time - this.fix;
		}
	}

	/// <summary>
	/// 완전히 닫기.
	/// </summary>
	public void Close()
	{
		if (this.AlreadyClosed()) return;

		this.Stop();
		this.IsClosed = true;
	}

	/// <summary>
	/// 실행하기.
	/// </summary>
	public void Invoke()
	{
		if (this.AlreadyClosed()) return;

		// The comparison is strict, so an Elapsed exactly equal to Interval waits for a later
		// call.
		if (this.Enabled && !this.Paused && this.Elapsed > this.Interval)
		{
			if (action != null)
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}

				// Idle stops and needs a new Start, Loop restarts the count at once, Once closes
				// the timer for good.
				switch (type)
				{
					case ICTType.Idle: { this.Stop(); break; }
					case ICTType.Loop: { this.Restart(); break; }
					case ICTType.Once: { this.Close(); break; }
				}
			}

			if (func != null)
			{
				bool result = false;

				try
				{
					result = func();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}

				// True ends the timer as the type says; false, including a thrown exception,
				// restarts the count so the check runs again after another interval.
				if (result)
				{
					switch (type)
					{
						case ICTType.Idle:
						case ICTType.Loop: { this.Stop(); break; }
						case ICTType.Once: { this.Close(); break; }
					}
				}
				else
				{
					this.Restart();
				}
			}
		}
	}

	/// <summary>
	/// Second pause layer sharing the fix flip; Resume2 undoes it and Stop clears it.
	/// </summary>
	public void Pause2()
	{
		if (AlreadyClosed()) return;

		if (this.Enabled && !this.Paused && !this.isPause2)
		{
			fix = this.time - fix;
			this.isPause2 = true;
		}
	}

	public void Resume2()
	{
		if (AlreadyClosed()) return;

		if (this.Enabled && this.isPause2)
		{
			this.isPause2 = false;
			fix = this.time - fix;
		}
	}
}
