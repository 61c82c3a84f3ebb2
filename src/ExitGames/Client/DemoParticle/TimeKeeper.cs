/*
 * Tells a polling loop when a repeated task is due: once more than Interval milliseconds have
 * passed since construction or Reset, or at once when forced through ShouldExecute. It never
 * reports due while disabled.
 */
using System;


namespace ExitGames.Client.DemoParticle
{
	public class TimeKeeper
	{
		private bool shouldExecute;

		private int lastExecutionTime = Environment.TickCount;


		public int Interval { get; set; }

		public bool IsEnabled { get; set; }

		public bool ShouldExecute
		{
			get
			{
				return this.IsEnabled && (this.shouldExecute || Environment.TickCount - this.lastExecutionTime > this.Interval);
			}
			set
			{
				this.shouldExecute = value;
			}
		}


		public TimeKeeper(int interval)
		{
			this.IsEnabled = true;
			this.Interval = interval;
		}

		/// <summary>
		/// Callers reset after running the task, which clears a forced run and restarts the
		/// interval.
		/// </summary>
		public void Reset()
		{
			this.shouldExecute = false;
			this.lastExecutionTime = Environment.TickCount;
		}
	}
}
