/*
 * Tracks a staged mission, where each stage has its own target count, reward and skip price held
 * in parallel arrays indexed by the current step. Setting the count checks it against the current
 * stage's target, keeps isCompleted in step with it and raises OnComplete when the target is first
 * reached. Changing the step wraps it past the last stage and restarts the count. The count, the
 * step and the active flag are each saved through xDataPrefs under a key built from Map, Type and
 * SpecifyName. Init reloads them and needs Targets to be assigned first.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionModel : BaseMissionModel
{
    public string missionIcon = string.Empty;
    public string description = string.Empty;
    //每个阶段的奖励
    public int[] rewards;
    //每个阶段的目标数量
	public int[] targets;
    //当前数量
    private int current;
    //每个阶段接受任务一键完成的价钱
    public int[] skipPrice;
    
    /// <summary>
    /// Index into targets, rewards and skipPrice; the CurrentStep setter keeps it below
    /// targets.Length.
    /// </summary>
    private int currentStep;

    private bool active;
    public int Current
    {
        get
        {
            return current;
        }
        set
        {
            // Only a real change runs the completion check and the save, so assigning the same
            // count does nothing.
            if (current!=value)
            {
                current = value;

                // Example: with targets {5, 10} at step 0, setting 5 marks the mission completed
                // and raises OnComplete; setting 6 afterwards raises nothing because isCompleted
                // is already true.
                if (current >= CurrentTarget)
                {
                    if (!isCompleted)
                    {
                        isCompleted = true;
                        if (OnComplete!=null)
                        {
                            OnComplete(this);
                        }
                    }
                }
                else
                {
                    // Dropping below the target clears the flag, so reaching the target again
                    // raises OnComplete again.
                    isCompleted = false;
                }
                xDataPrefs.Set(GlobalKeys.Missions,Key+"Current",current);
            }
        }
    }

    public int CurrentStep
    {
        get
        {
            return currentStep;
        }
        set
        {
            if (currentStep!=value)
            {
                currentStep = value;
                // Wraps past the last stage: with three targets, setting 3 stores 0.
                if (currentStep>=Targets.Length)
                {
                    currentStep = 0;
                }
                // A new stage restarts its count; if the count is already 0, the Current setter
                // saves nothing.
                Current = 0;
                isCompleted = false;
                xDataPrefs.Set(GlobalKeys.Missions,Key+"CurrentStep",currentStep);
            }
        }
    }

    public bool Active
    {
        get
        {
            return active;
        }
        set
        {
            if (active!=value)
            {
                active = value;
                xDataPrefs.Set(GlobalKeys.Missions,Key+"Active",active);
            }
        }
    }

    /// <summary>
    /// Restores the step before the count so that the count is compared against that stage's
    /// target. Targets must already be set, because both setters read it. A saved count at or above
    /// its target raises OnComplete here.
    /// </summary>
    public void Init()
    {
        CurrentStep = xDataPrefs.Get<int>(GlobalKeys.Missions, Key + "CurrentStep",0);
        Current = xDataPrefs.Get<int>(GlobalKeys.Missions, Key + "Current",0);
        Active = xDataPrefs.Get<bool>(GlobalKeys.Missions, Key + "Active",false);
    }

    /// <summary>
    /// Prefix for every saved value of this mission; two missions with the same three values share
    /// their saved state.
    /// </summary>
    private string Key
    {
        get
        {
            return Map.ToString()+Type.ToString()+SpecifyName;
        }
    }


    public string MissionIcon
    {
        get
        {
            return missionIcon;
        }
        set
        {
            missionIcon = value;
        }
    }
    public string Description
    {
        get
        {
            return description;
        }
        set
        {
            description = value;
        }
    }

    public  int[] Rewards
    {
        get
        {
            return rewards;
        }
        set
        {
            rewards = value;
        }
    }
    public  int[] Targets
    {
        get
        {
            return targets;
        }
        set
        {
            targets = value;
        }
    }
    public  int[] SkipPrice
    {
        get
        {
            return skipPrice;
        }
        set
        {
            skipPrice = value;
        }
    }

    public int CurrentTarget
    {
        get
        {
            return Targets[CurrentStep];
        }
    }

    /// <summary>
    /// CurrentSkipPrice and CurrentReward index by the same step, which only the length of targets
    /// bounds.
    /// </summary>
    public int CurrentSkipPrice
    {
        get
        {
            return SkipPrice[CurrentStep];
        }
    }

    public int CurrentReward
    {
        get
        {
            return Rewards[CurrentStep];
        }
    }
}
