using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Always exactly three tasks, built by MissionFactory for one set number.
/// </summary>
public class MissionSet
{
    public int MissionSetNumber;
    public MissionTask[] Tasks = new MissionTask[3];

    public MissionSet(int _setNumber)
    {
        Tasks[0] = MissionFactory.GetTask(_setNumber,0,0);
        Tasks[1] = MissionFactory.GetTask(_setNumber,1,0);
        Tasks[2] = MissionFactory.GetTask(_setNumber,2,0);

        MissionSetNumber = _setNumber;
    }

    public MissionTask GetTask(int index)
    {
        return Tasks[index];
    }

    /// <summary>
    /// Skipped tasks count as complete, because MissionTask.IsCompleted is true once the bonus is
    /// collected.
    /// </summary>
    public bool IsMissionSetCompleted()
    {
        for (int i = 0; i < Tasks.Length; i++)
        {
            if (!Tasks[i].IsCompleted())
            {
                return false;
            }
        }
        return true;
    }

    public bool IsMissionSetBonusCollected()
    {
        for (int i = 0; i < Tasks.Length; i++)
        {
            if (!Tasks[i].IsBonusCollected())
            {
                return false;
            }
        }
        return true;
    }

    public bool HasCollectableBonus()
    {
        for (int i = 0; i < Tasks.Length; i++)
        {
            if (!Tasks[i].IsBonusCollected() && Tasks[i].IsCompleted())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Every task gets every event and ignores those that don't match its own TaskEvent.
    /// </summary>
    public void OnEvent(MissionTask.MissionEvents _event, float _amount)
    {
        for (int i = 0; i < Tasks.Length; i++)
        {
            Tasks[i].OnEvent(_event, _amount);
        }
    }

    public void ResetTask(MissionTask.MissionEvents _event)
    {
        for (int i = 0; i < Tasks.Length; i++)
        {
            Tasks[i].ResetTask(_event);
        }
    }

    /// <summary>
    /// The index is not used. Set 0 costs 1000, each set adds 100, and it is capped at 5000 from
    /// set 40 on.
    /// </summary>
    public int GetSkipPrice(int _index)
    {
        return Mathf.Clamp(1000 + (MissionSetNumber * 100), 1000, 5000);
    }

    public void OnGameOver()
    {
        for (int i = 0; i < Tasks.Length; i++)
        {
            Tasks[i].OnGameOver();
        }
    }

    public void Save()
    {
        for (int i = 0; i < Tasks.Length; i++)
        {
            Tasks[i].Save();
        }
    }

}
