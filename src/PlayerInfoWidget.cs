/*
 * Mirrors the player's cash, diamonds, level and experience from GameController onto NGUI widgets.
 * OnEnable snaps every value into place without animation. After that, Update polls GameController
 * each frame, and the property setters play a sound and start a tween only when a value really
 * changes. The experience bar catches up one level at a time. RefreshExp steps CurrentLevel toward
 * the player's real level, chaining each step on the previous tween's finish when animating and
 * recursing at once when not. Two public handlers open the shop or the stamina purchase and log
 * the click.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 在其他的UI上加载玩家的信息
/// </summary>
public class PlayerInfoWidget : MonoBehaviour 
{
    /// <summary>
    /// 玩家的金币显示
    /// </summary>
    public GameObject Cash;

    /// <summary>
    /// 玩家的钻石显示
    /// </summary>
    public GameObject Diamond;

    /// <summary>
    /// 玩家EXP的显示
    /// </summary>
    public GameObject Exp;

    /// <summary>
    /// 玩家的Exp右下方阿尼的显示
    /// </summary>
    public GameObject ExpLabel;

    /// <summary>
    /// 玩家的等级显示
    /// </summary>
    public UILabel LevelLabel;

    /// <summary>
    /// 金币变动的声音
    /// </summary>
    public AudioClip cashChangeAudio;

    /// <summary>
    /// 钻石变动的声音
    /// </summary>
    public AudioClip diamondChangeAudio;

    /// <summary>
    /// Holds the displayed cash, which can lag behind GameController.PlayerCash until Update
    /// assigns it through CurrentCash.
    /// </summary>
    [SerializeField]
    uint currentCash;

    [SerializeField]
    uint curenmtDiamond;

    uint currentExp;

    uint currentLevel;

    /// <summary>
    /// An equal value is ignored, so the per-frame assignment in Update plays the sound and
    /// restarts the tweens only on a real change. Refresh tweens both cash and diamonds.
    /// </summary>
    uint CurrentCash
    {
        get
        {
            return this.currentCash;
        }
        set
        {
            if (this.currentCash != value)
            {
                this.currentCash = value;
                NGUITools.PlaySound(this.cashChangeAudio);
                this.Refresh(true);
            }
        }
    }

    uint CurenmtDiamond
    {
        get
        {
            return this.curenmtDiamond;
        }
        set
        {
            if (this.curenmtDiamond != value)
            {
                this.curenmtDiamond = value;
                NGUITools.PlaySound(this.diamondChangeAudio);
                this.Refresh(true);
            }
        }
    }

    /// <summary>
    /// Changing experience sets off the level-stepping bar animation; the level itself is moved
    /// only inside RefreshExp.
    /// </summary>
    uint CurrentExp
    {
        get
        {
            return this.currentExp;
        }
        set
        {
            if (this.currentExp != value)
            {
                this.currentExp = value;
                this.RefreshExp(true);
            }
        }
    }

    /// <summary>
    /// Unlike the other setters, this always rewrites the label, so each level step in RefreshExp
    /// shows on screen.
    /// </summary>
    uint CurrentLevel
    {
        get
        {
            return this.currentLevel;
        }
        set
        {
            this.currentLevel = value;
            this.LevelLabel.text = this.currentLevel.ToString();
        }
    }

    void Awake()
    {

    }

    /// <summary>
    /// Writes the backing fields directly so no sound plays on enable. The level goes through its
    /// property so LevelLabel gets filled.
    /// </summary>
    void OnEnable()
    {
        this.currentCash = GameController.PlayerCash;
        this.curenmtDiamond = GameController.PlayerDiamond;
        this.CurrentLevel = GameController.PlayerLevel;
        this.currentExp = GameController.PlayerExp;
        this.Refresh(false);
        this.RefreshExp(false);
    }

    void Refresh(bool tween)
    {
        // A duration of 0 jumps straight to the value. Hidden widgets are skipped.
        long duration = tween ? 10 : 0;
        if (this.Cash.activeInHierarchy)
        {
            TweenLong.Begin(this.Cash, duration, this.CurrentCash);
        }
        if (this.Diamond.activeInHierarchy)
        {
            TweenLong.Begin(this.Diamond, duration, this.CurenmtDiamond);
        }
    }

    void RefreshExp(bool tween)
    {
        if (this.Exp.activeInHierarchy)
        {
            // The fill is the fraction of the way from this level's start to the next level's
            // start. For example, with LevelExp(5)=100, LevelExp(6)=300 and 200 experience, value
            // is 0.5 and the label reads "200/300".
            uint preExp = GameController.LevelExp(this.CurrentLevel);
            uint currentLevelMaxExp = GameController.LevelExp(this.CurrentLevel + 1);
            float value = 0f;
            uint current = 0;
            // Levels below the player's show a full bar, and levels above show an empty one.
            if (this.CurrentLevel == GameController.PlayerLevel)
            {
                value = (float)(this.CurrentExp - preExp) / (float)(currentLevelMaxExp - preExp);
                current = this.CurrentExp;
            }
            else if (this.CurrentLevel < GameController.PlayerLevel)
            {
                value = 1f;
                current = currentLevelMaxExp;
            }
            else
            {
                value = 0f;
                current = preExp;
            }
            float duration = tween ? 1 : 0;
            TweenProgress t = TweenProgress.Begin(this.Exp, duration, value);
            TweenLong.Begin(this.ExpLabel, duration, current, "{0}/" + currentLevelMaxExp);
            // Still below: once full, move up a level, reset the bar to empty and draw again. When
            // tweening, this waits for onFinished, added as one-shot so it runs once.
            if (this.CurrentLevel < GameController.PlayerLevel)
            {
                if (tween)
                {
                    EventDelegate.Add(t.onFinished, () =>
                    {
                        this.CurrentLevel++;
                        t.value = 0;
                        RefreshExp(tween);
                    }, true);
                }
                else
                {
                    this.CurrentLevel++;
                    t.value = 0;
                    RefreshExp(tween);
                }
            }
            else if (this.CurrentLevel > GameController.PlayerLevel)
            {
                if (tween)
                {
                    EventDelegate.Add(t.onFinished, () =>
                    {
                        this.CurrentLevel--;
                        t.value = 1;
                        RefreshExp(tween);
                    }, true);
                }
                else
                {
                    this.CurrentLevel--;
                    t.value = 1f;
                    RefreshExp(tween);
                }
            }
            else
            {
                // The target level is reached, so leftover finish handlers are dropped and no
                // further step fires.
                t.onFinished.Clear();
            }
        }
    }

    /// <summary>
    /// The setters filter out unchanged values. The level is not polled here; it follows experience
    /// through RefreshExp.
    /// </summary>
    void Update()
    {
        this.CurrentCash = GameController.PlayerCash;
        this.CurenmtDiamond = GameController.PlayerDiamond;
        this.CurrentExp = GameController.PlayerExp;
    }

    public void OnDiamondButtonClick()
    {
        // Switches the UI state machine to the purchase screen, then logs an analytics click
        // event.
        UIController.Instance.StateMachine.changeState<IAPUIState>(false);

        Flurry.logEvent ("Click Button",new Dictionary<string, string>(){
            {"Button Name","Shop"}
        });
    }

    public void OnStaminaButtonClick()
    {
        // Opens the stamina purchase with no argument and logs the click.
        StaminaManager.Instance.ShowPurchaseStamina(null);

        Flurry.logEvent ("Click Button",new Dictionary<string, string>(){
            {"Button Name","Stamina"}
        });
    }
}
