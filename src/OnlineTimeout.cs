using System;
using UnityEngine;

public class OnlineTimeout
{
    private ICT timeout;
    private System.Action action1;
    private System.Action action2;
    private bool dontAlert;
    private bool isStart;
    public OnlineTimeout(float interval)
    {
        this.timeout = InitCoroutine.Timer(interval, delegate
        {
            OnlineDebug.Log("OnlineTimeout");
            this.isStart = false;   // the timer stops once it fires: a later Start runs it again
            this.callAction1();
            if (this.dontAlert)
            {
                this.callAction2();
            }
            else
            {
                UIAlert.Show("OnlineTimeout", new UIAlertAction(delegate (int idx)
                {
                    this.callAction2();
                }));
            }
        }, ICTType.Idle, false);
    }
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
    public void Close()
    {
        this.Stop();
        this.action1 = null;
        this.action2 = null;
        this.dontAlert = false;
    }
    public void Init(System.Action _action1, System.Action _action2, bool _dontAlert = false)
    {
        this.action1 = _action1;
        this.action2 = _action2;
        this.dontAlert = _dontAlert;
    }

    private void callAction1()
    {
        try
        {
            if (this.action1 != null)
            {
                this.action1();
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    private void callAction2()
    {
        try
        {
            if (this.action2 != null)
            {
                this.action2();
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }
}
