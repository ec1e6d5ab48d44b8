/*
 * Groups the missions in MissionsDatabase by map, keeps a shuffled queue of inactive candidates
 * per map, and holds MapMissionsCount active missions in each map's list. Game events report
 * progress into the matching active missions. Completing or skipping a mission puts the next
 * queued one in the same slot. Friend-save missions are kept apart: each is stored in xDataPrefs
 * as an id and a name joined by a separator string, and is rebuilt from there at startup. The
 * Instance getter runs Init once. Init groups the missions first, then fills the queues, then
 * picks the active missions, because picking dequeues from the queues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Singleton backing field. The Instance getter sets it, and Awake checks it to reject
    /// duplicates.
    /// </summary>
    protected static MissionManager m_Instance;
    /// <summary>
    /// Number of active missions each map should hold. InitActivedMapMissions adds or trims
    /// missions until each map's list reaches it.
    /// </summary>
    public int MapMissionsCount = 3;
    public List<MissionModel> MissionsDatabase;

    private Dictionary<GameMap, List<MissionModel>> mapMissions = new Dictionary<GameMap, List<MissionModel>>();
    /// <summary>
    /// Per-map candidates for the next activation. Entries are a snapshot taken at refill time, so
    /// some may have become active since.
    /// </summary>
    private Dictionary<GameMap, Queue<MissionModel>> mapMissionsQueue = new Dictionary<GameMap, Queue<MissionModel>>();
    /// <summary>
    /// Null until InitActivedMapMissions runs; the indexer builds it on demand. ReplaceMissionAt
    /// changes these lists in place.
    /// </summary>
    private Dictionary<GameMap, List<MissionModel>> activedMapMissions;

    private List<FacebookMissionModel> facebookMissions = new List<FacebookMissionModel>();
    /// <summary>
    /// Persisted entries, each of the form id + separator + name. InitFacebookMissions splits them
    /// back apart.
    /// </summary>
    private SerializableList<string> facebookIds = new SerializableList<string>();

    /// <summary>
    /// While this is false, the getter returns m_Instance without searching. SetDirty(true) allows
    /// another lookup, but Init runs only if m_Instance is still null at that moment.
    /// </summary>
    public static bool mIsDirty = true;
    public static MissionManager Instance
    {
        get
        {
            if (mIsDirty)
            {
                mIsDirty = false;
                if (m_Instance == null)
                {
                    if (Application.isPlaying)
                    {
                        // Lookup order: an existing component in the scene first, then the prefab
                        // from Resources, then a bare new GameObject.
                        m_Instance = FindObjectOfType(typeof(MissionManager)) as MissionManager;
                        if (m_Instance == null)
                        {
                            var go = Resources.Load("Missions/MissionManager") as GameObject;
                            if (go == null)
                            {
                                m_Instance = new GameObject("MissionManager").AddComponent<MissionManager>();
                            }
                            else
                            {
                                go = Instantiate(go) as GameObject;
                                m_Instance = go.GetComponent<MissionManager>();
                                if (m_Instance == null)
                                {
                                    m_Instance = go.AddComponent<MissionManager>();
                                }
                            }
                        }
                    }
                    // Init runs only for an instance that was just found or created, so the maps
                    // are not rebuilt on later accesses.
                    m_Instance.Init();
                }
            }

            return m_Instance;
        }
    }

    void Init()
    {
        InitMapMissions();
        InitMapMissionsQueue();
        InitActivedMapMissions();
        InitFacebookMissions();
    }

    private void InitMapMissions()
    {
        foreach (var model in MissionsDatabase)
        {
            model.Init();
            // Normal and friend-save missions share one completion callback, which tells them
            // apart by runtime type.
            model.OnComplete = OnMissionComplete;
            if (mapMissions.ContainsKey(model.map))
            {
                mapMissions[model.map].Add(model);
            }
            else
            {
                var section = new List<MissionModel> { model };
                mapMissions.Add(model.map, section);
            }
        }
    }

    private void InitMapMissionsQueue()
    {
        foreach (var kvp in mapMissions)
        {
            RandomRenewMissionsQueue(kvp.Key);
        }
    }

    void InitActivedMapMissions()
    {
        activedMapMissions = new Dictionary<GameMap, List<MissionModel>>();

        foreach (var item in mapMissions)
        {
            // Starts from missions already marked Active, so they stay in their slots. Friend-save
            // missions never take a slot.
            var missions =
                item.Value.FindAll(m => m.Active && !(m.Type == MissionType.FacebookSaveSpecifyFriend));

            // With MapMissionsCount 3: two active missions trigger one GetANewMission call. Five
            // active missions lose index 3 twice, leaving the first three.
            while (true)
            {
                if (missions.Count < MapMissionsCount)
                {
                    var mission = GetANewMission(item.Key);
                    mission.Active = true;
                    missions.Add(mission);
                }
                else if (missions.Count > MapMissionsCount)
                {
                    // The trim always cuts at the MapMissionsCount index, so the earliest entries
                    // in list order survive and the removed ones are marked inactive.
                    missions[MapMissionsCount].Active = false;
                    missions.RemoveAt(MapMissionsCount);
                }
                else
                {
                    break;
                }
            }

            activedMapMissions.Add(item.Key, missions);
        }
    }

    private void Awake()
    {
        // A duplicate removes only this component and leaves its GameObject to its scene.
        if (m_Instance != null)
        {
            Destroy(this);
            return;
        }
        // Only the first instance reaches this line, and it persists across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    public void SetDirty(bool dirty)
    {
        mIsDirty = dirty;
    }

    public List<MissionModel> this[GameMap map]
    {
        get
        {
            if (activedMapMissions == null)
            {
                // Lazy build, used when the indexer is called before Init has built the lists. A
                // map with no database missions has no key here, so the dictionary indexer throws.
                InitActivedMapMissions();
            }
            return activedMapMissions[map];
        }
    }

    private void RandomRenewMissionsQueue(GameMap key)
    {
        var gMissions = mapMissions[key];
        if (gMissions != null)
        {
            Queue<MissionModel> queue = null;
            // An existing queue is reused, so leftover entries stay ahead of the newly appended
            // ones.
            if (!mapMissionsQueue.ContainsKey(key))
            {
                queue = new Queue<MissionModel>();
            }
            else
            {
                queue = mapMissionsQueue[key];
            }

            // Only missions that are inactive and not the friend-save type go in. They are
            // appended in the order RandomList returns them.
            var random =
                gMissions.RandomList(mm => !mm.Active && !(mm.Type == MissionType.FacebookSaveSpecifyFriend));
            foreach (var mission in random)
            {
                queue.Enqueue(mission);
            }

            // A new queue is registered only after it has been filled.
            if (!mapMissionsQueue.ContainsKey(key))
            {
                mapMissionsQueue.Add(key, queue);
            }
        }

    }

    private MissionModel GetANewMission(GameMap key)
    {
        if (mapMissionsQueue[key].Count == 0)
        {
            RandomRenewMissionsQueue(key);
        }

        var mission = mapMissionsQueue[key].Dequeue();
        // Active missions taken from the snapshot are discarded, and the method recurses until it
        // dequeues an inactive one. That mission is then marked Active.
        if (!mission.Active)
        {
            mission.Active = true;
            return mission;
        }
        return GetANewMission(key);
    }

    public static MissionModel Skip(MissionModel toSkip, out bool success)
    {
        // The price is cast to ulong to match PlayerCash. Passing a negative amount to
        // PlusOrMinusPlayerCash deducts it.
        if (GameController.PlayerCash >= (ulong)toSkip.CurrentSkipPrice)
        {
            GameController.PlusOrMinusPlayerCash(-toSkip.CurrentSkipPrice);
            success = true;

            // The mission is deactivated before the replacement is picked. If the queue refills
            // during GetANewMission, the skipped mission can be enqueued again, but it cannot be
            // the replacement it is swapped out for.
            toSkip.Active = false;
            toSkip.CurrentStep++;
            var newOne = Instance.GetANewMission(toSkip.Map);
            ReplaceMissionAt(toSkip, newOne);

            return newOne;
        }
        // When cash is short, nothing changes, and the same mission is returned with success
        // false.
        success = false;
        return toSkip;
    }

    public static MissionModel Complete(MissionModel toComplete)
    {
        // A RewardType not listed here pays nothing, but the mission still rotates out below.
        switch (toComplete.RewardType)
        {
            case MissionRewaryType.Coins:
                GameController.PlusOrMinusPlayerCash(toComplete.CurrentReward);
                break;
            case MissionRewaryType.Diamond:
                GameController.PlusOrMinusPlayerDiamond(toComplete.CurrentReward);
                break;
            case MissionRewaryType.Exp:
                GameController.PlusPlayerExp(toComplete.CurrentReward);
                break;
        }

        toComplete.Active = false;
        toComplete.CurrentStep++;
        var newOne = Instance.GetANewMission(toComplete.Map);
        ReplaceMissionAt(toComplete, newOne);

        return newOne;
    }

    static void ReplaceMissionAt(MissionModel orginal, MissionModel toReplace)
    {
        // Keeps the slot position, so the UI order stays stable. If orginal is not in the list,
        // IndexOf gives -1 and Insert throws.
        var index = Instance.activedMapMissions[orginal.Map].IndexOf(orginal);
        Instance.activedMapMissions[orginal.Map].Remove(orginal);
        Instance.activedMapMissions[orginal.Map].Insert(index, toReplace);
    }

    public static void Report(GameMap map, MissionType type, int countChange, string specifyName = "")
    {
        // Only the first matching incomplete mission is credited. Calls without a name compare
        // SpecifyName against the default "".
        var mission = Instance[map].Find(m => !m.IsCompleted && m.Type == type && m.SpecifyName.Equals(specifyName));
        if (mission != null)
        {
            mission.Current += countChange;
        }
    }

    public static void SimpleReportEnemyKills(GameMap map, int countChange, bool isHeadShot, string specifyName = "")
    {
        // Every matching incomplete mission is credited. The head-shot type matches only when
        // isHeadShot is true. The specify types match only when SpecifyName equals specifyName.
        var ms = Instance[map].FindAll(m => !m.IsCompleted
                                            && (m.Type == MissionType.KillAnyZombiesCountInOneGame
                                                || m.Type == MissionType.KillAnyZombiesCountInInAllGame
                                                || (m.Type == MissionType.KillSpecifyZombiesCountInAllGame
                                                && m.SpecifyName.Equals(specifyName))
                                                || (m.Type == MissionType.KillSpecifyZombiesCountInOneGame
                                                && m.SpecifyName.Equals(specifyName))
                                                || (isHeadShot && m.Type == MissionType.HeadShotKillAnyZombiesCountInInAllGame)));

        if (ms != null && ms.Count > 0)
        {
            ms.ForEach(mm => mm.Current += countChange);
        }

        // Achievements are updated whether or not any mission matched.
        AchievementManager.SimpleReportEnemyKills(countChange, isHeadShot, specifyName);
    }

    public static void SimpleReportSurvivorSaves(GameMap map, int countChange, string specifyName = "")
    {
        var ms = Instance[map].FindAll(m => !m.IsCompleted
                                       && (m.Type == MissionType.ProtectAnySurvivorsCountInAllGame
                                           || (m.Type == MissionType.ProtectSpecifySurvivorsCountInAllGame
                                            && m.SpecifyName.Equals(specifyName))));

        if (ms != null && ms.Count > 0)
        {
            ms.ForEach(mm => mm.Current += countChange);
        }

        AchievementManager.SimpleReportSurvivorSaves(countChange, specifyName);
    }

    public static void ResetInOneGameMission(GameMap map)
    {
        // Per-game counters are reset only on incomplete missions, so completed ones keep their
        // final Current.
        var ms = Instance[map].FindAll(m => !m.IsCompleted
                                       && (m.Type == MissionType.KillAnyZombiesCountInOneGame
                                          || m.Type == MissionType.KillSpecifyZombiesCountInOneGame));
        ms.ForEach(mm => mm.Current = 0);

        AchievementManager.ResetInOneGameMission();
    }

    #region Facebook

    private void InitFacebookMissions()
    {
        // The list is read by ref. A null result is replaced below, so the loop and the write-back
        // always have a list.
        xDataPrefs.GetClassInstance(GlobalKeys.FacebookMissions, ref facebookIds);
        if (facebookIds == null)
        {
            facebookIds = new SerializableList<string>();
        }

        foreach (var value in facebookIds)
        {
            var splitBy = SplitByString(value, "_%Face!A@Book%_");
            // An entry without the separator splits into one piece and is skipped.
            if (splitBy != null && splitBy.Length >= 2)
            {
                // Safe to call here: m_Instance is already set and mIsDirty is false, so Instance
                // returns it without recursing into Init. The key is already in facebookIds, so
                // nothing is written twice.
                NewFacebookMission(splitBy[0], splitBy[1]);
            }
        }
        // Writes the list back, which creates an empty entry in storage when nothing was stored.
        xDataPrefs.SetClassInstance(GlobalKeys.FacebookMissions, facebookIds);
    }

    /// <summary>
    /// Splits on a multi-character separator, keeping empty pieces. With this separator,
    /// "a&lt;sep&gt;b" gives ["a","b"] and "a&lt;sep&gt;" gives ["a",""]; an empty string gives
    /// [""]. matchStarts has room for every match, since each match starts at a distinct index.
    /// </summary>
    private string[] SplitByString(string testString, string separator)
    {
        var matchCount = 0;
        var pos = 0;
        var matchStarts = new int[testString.Length + 1];
        // After each match, pos jumps past the separator, so overlapping matches are not counted.
        while (pos < testString.Length)
        {
            int i = testString.IndexOf(separator, pos);

            if (i != -1)
            {
                matchStarts[matchCount++] = i;
                pos = i + separator.Length;
            }
            else
            {
                pos = testString.Length;
            }
        }

        var result = new string[matchCount + 1];
        if (matchCount == 0)
        {
            result[0] = testString;
        }
        else
        {
            // The last piece runs to the end of the string and is handled after the loop. With
            // separator "|", "a|b|c" gives starts [1,3]; matchCount drops from 2 to 1,
            // result[0]="a", the loop gives "b", and result[2]="c".
            matchCount--;
            result[0] = testString.Substring(0, matchStarts[0]);
            for (var i = 0; i < matchCount; i++)
            {
                result[i + 1] = testString.Substring(matchStarts[i] + separator.Length, matchStarts[i + 1] - matchStarts[i] - separator.Length);
            }
            result[matchCount + 1] = testString.Substring(matchStarts[matchCount] + separator.Length);
        }

        return result;
    }

    public static void NewFacebookMission(string facebookId, string facebookName)
    {
        // Friend missions are deduplicated by id. A repeat only increments Count.
        var mission = Instance.facebookMissions.Find(fMission => string.Equals(facebookId, fMission.SpecifyName));
        if (mission == null)
        {
            mission = new FacebookMissionModel
            {
                map = GameController.RandomGameMap(),
                type = MissionType.FacebookSaveSpecifyFriend,
                specifyName = facebookId,
                FacebookName = facebookName,
                OnComplete = Instance.OnMissionComplete
            };
            Instance.facebookMissions.Add(mission);
            // Same key format that InitFacebookMissions splits and OnMissionComplete rebuilds for
            // removal.
            var key = facebookId + "_%Face!A@Book%_" + facebookName;
            if (!Instance.facebookIds.Contains(key))
            {
                Instance.facebookIds.Add(key);
                xDataPrefs.SetClassInstance(GlobalKeys.FacebookMissions, Instance.facebookIds);
            }
        }
        else
        {
            mission.Count++;
        }
    }

    public static List<FacebookMissionModel> GetGameMapFacebookMissions(GameMap map)
    {
        // DailyMap returns null rather than an empty list, so callers must check for null.
        if (map == GameMap.DailyMap)
        {
            return null;
        }

        return Instance.facebookMissions.FindAll(fMission => fMission.Map == map);
    }

    public static void ReportFacebookFriendSaved(string facebookId)
    {
        // Only the first mission with this id is marked completed. Unknown ids are ignored.
        var mission = Instance.facebookMissions.Find(fMission => string.Equals(facebookId, fMission.SpecifyName));
        if (mission != null)
        {
            mission.IsCompleted = true;
        }
    }

    /// <summary>
    /// Anything that is not a MissionModel is handled as a FacebookMissionModel. That branch
    /// removes the mission from memory and from the persisted list, rebuilding the key from
    /// SpecifyName and FacebookName.
    /// </summary>
    private void OnMissionComplete(BaseMissionModel bModel)
    {
        var mission = bModel as MissionModel;
        if (mission != null)
        {
            // The localized description is formatted with CurrentTarget and the localized
            // SpecifyName, then the localized completion label is appended.
            UIMessage.ShowDropDownMessage(string.Format(Localization.Get(mission.Description), mission.CurrentTarget, Localization.Get(mission.SpecifyName)) + " " + Localization.Get("lb-complete"), null, true);
        }
        else
        {
            var fbMission = bModel as FacebookMissionModel;
            UIMessage.ShowDropDownMessage(string.Format(Localization.Get("lb-missions-protectfriend"), fbMission.FacebookName), null, true);
            facebookMissions.Remove(fbMission);
            facebookIds.Remove(fbMission.SpecifyName + "_%Face!A@Book%_" + fbMission.FacebookName);
            xDataPrefs.SetClassInstance(GlobalKeys.FacebookMissions, facebookIds);
        }
    }
    #endregion

    private void OnDisable()
    {
    }
}
