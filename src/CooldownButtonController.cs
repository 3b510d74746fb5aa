/*
 * Runs a cooldown timer for a button and shows it on a child "icon" sprite. Each update divides
 * the time since the last accepted click by CooldownDuration, caps the result at 1, sets Ready
 * once it reaches 1 and drains the sprite's fill from 1 to 0. Click restarts the timer only while
 * Ready.
 */
using UnityEngine;
using Calnorex.Commons.Settings;

public class CooldownButtonController : UpdateableActor 
{
    public float CooldownDuration = 1.0f;

    private float lastClickTime;

    public bool Ready{ get; private set;}

    private UISprite iconProgress;

    protected override void Init() 
    {
        base.Init();
        // The timer starts at Init, so the button begins on cooldown rather than ready.
        this.lastClickTime = Time.time;
        this.iconProgress = this.transform.FindChild ("icon").GetComponent<UISprite>();
    }

    protected override void Updating(){
        base.Updating ();

        float progress = Mathf.Min(1, (Time.time - this.lastClickTime) / this.CooldownDuration);
        this.Ready = (progress == 1);

        if (this.iconProgress != null)
            this.iconProgress.fillAmount = 1 - progress;
    }

    public void Click() {
        if (this.Ready)
            this.lastClickTime = Time.time;
    }
}
