/*
 * Wraps a one-shot timer shared through Online.Timeout. Init sets the callbacks, and Start and
 * Stop are guarded by isStart so repeated calls do not restart or stop twice. When the timer
 * fires, timeoutAction runs first. afterAlertAction runs right away if dontAlert is set, or after
 * the alert is dismissed otherwise. Close stops the timer and clears the callbacks.
 */
using System;
using UnityEngine;

public class OnlineTimeout
{
    private ICT timeout;
    private System.Action timeoutAction;
    private System.Action afterAlertAction;
    private bool dontAlert;
    private bool isStart;
    public OnlineTimeout(float interval)
    {
        this.timeout = InitCoroutine.Timer(interval, delegate
        {
            OnlineDebug.Log("OnlineTimeout");
            this.isStart = false;   // the timer stops once it fires: a later Start runs it again
            this.callTimeoutAction();
            if (this.dontAlert)
            {
                this.callAfterAlertAction();
            }
            else
            {
                UIAlert.Show("OnlineTimeout", new UIAlertAction(delegate (int idx)
                {
                    this.callAfterAlertAction();
                }));
            }
        }, ICTType.Idle, false);
    }
    /// <summary>
    /// Calling Start while the timer is already running leaves the countdown as it is.
    /// </summary>
    public void Start()
    {
        if (!this.isStart)
        {
            this.isStart = true;
            this.timeout.Restart();
        }
    }
    public void Stop()
    {
        if (this.isStart)
        {
            this.isStart = false;
            this.timeout.Stop();
        }
    }
    /// <summary>
    /// After Close, the timer fires with no callbacks until Init is called again.
    /// </summary>
    public void Close()
    {
        this.Stop();
        this.timeoutAction = null;
        this.afterAlertAction = null;
        this.dontAlert = false;
    }
    public void Init(System.Action _timeoutAction, System.Action _afterAlertAction, bool _dontAlert = false)
    {
        this.timeoutAction = _timeoutAction;
        this.afterAlertAction = _afterAlertAction;
        this.dontAlert = _dontAlert;
    }

    /// <summary>
    /// Exceptions are logged so the alert and the after-alert step still happen.
    /// </summary>
    private void callTimeoutAction()
    {
        try
        {
            if (this.timeoutAction != null)
            {
                this.timeoutAction();
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    private void callAfterAlertAction()
    {
        try
        {
            if (this.afterAlertAction != null)
            {
                this.afterAlertAction();
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }
}
