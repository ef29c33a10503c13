/*
 * Loads task rows from the Task asset, parses each row's Value once loading ends, and serves rows
 * by id or by group. The three-argument GetTasksByGroup also writes a sortNum into each matching
 * row, based on the player's task status JSON and progress. TimeTasks keeps per-task usage
 * counters built from a row's parsed Condition.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class RefTaskList : BaseRefDataSingleton<RefTaskList, TaskData>
{
    protected override string AssetPath {
        get {
            return "Task";
        }
    }

    public TaskData Get (int Id)
    {
        for (int i = 0, len = refList.Count; i < len; i++) {
            if (refList [i].Id == Id) {
                return refList [i];
            }
        }
        return null;
    }

    public List<TaskData> GetTasksByGroup (int _group)
    {
        var result = new List<TaskData> ();

        for (int i = 0; i < refList.Count; i++) {
            var d = refList [i];
            if (d.Group == _group) {
                result.Add (d);
            }
        }
        return result;
    }
    /// <summary>
    /// sortNum falls in three bands: claimable in-progress tasks get 10000 + Id, unfinished
    /// in-progress tasks 2000 − Id, and completed or not-yet-received tasks 1000 − Id. Id 5 gives
    /// 10005, 1995 or 995. The rows are the table's own objects, so the value stays on them after
    /// the call.
    /// </summary>
    public List<TaskData> GetTasksByGroup (int _group, JsonValue _taskList, JsonValue _taskRecords)
    {
        var result = new List<TaskData> ();
        for (int i = 0; i < refList.Count; i++) {
            var d = refList [i];
            if (d.Group == _group) {
                if (_group == 1) {
                    JsonValue _task = _taskList.Get (d.Id.ToString ());
                    if (!_task.IsNull ()) {
                        if (_task.Get ("TaskStatus").GetInt () == 1) {
                            //已完成
                            d.sortNum = 1000 - d.Id;
                        } else {
                            var value = ValueParseTool.ToInt (d.Value);
                            // In group 1, TaskType 1 compares the daily synthesis count with the
                            // target, and any other type compares the daily ads count.
                            if (_task.Get ("TaskType").GetInt () == 1) {
                                if (GameDataManager.PlayerDaliySynthesisNum >= value) {
                                    //进行中且可领
                                    d.sortNum = 10000 + d.Id;
                                } else {
                                    //进行中
                                    d.sortNum = 2000 - d.Id;
                                }
                            } else {
                                if (GameDataManager.PlayerDaliyAdsNum >= value) {
                                    //进行中且可领
                                    d.sortNum = 10000 + d.Id;
                                } else {
                                    //进行中
                                    d.sortNum = 2000 - d.Id;
                                }
                            }
                        }
                    } else {//未领取
                        d.sortNum = 1000 - d.Id;
                    }
                } else {
                    JsonValue _task = _taskList.Get (d.Id.ToString ());
                    if (!_task.IsNull ()) {
                        if (_task.Get ("TaskStatus").GetInt () == 1) {
                            //已完成
                            d.sortNum = 1000 - d.Id;
                        } else {
                            // Other groups read progress from _taskRecords under the row's Value
                            // key; with no record, the task counts as not yet claimable.
                            var values = _taskRecords.Get (d.Value);
                            int value = ValueParseTool.ToInt (d.Value);
                            if (values.IsNull ()) {
                                //进行中
                                d.sortNum = 2000 - d.Id;
                            } else {
                                if (values.Get ("AllHadCount").GetInt () >= value) {
                                    //进行中且可领
                                    d.sortNum = 10000 + d.Id;
                                } else {
                                    //进行中
                                    d.sortNum = 2000 - d.Id;
                                }
                            }
                        }
                    } else {
                        //未领取
                        d.sortNum = 1000 - d.Id;
                    }
                }
                result.Add (d);
            }
        }
        return result;
    }

    protected override void OnLoaded ()
    {
        base.OnLoaded ();
        // Num, Condition and RewardPoints are filled only here, so they keep default values until
        // loading completes.
        foreach (var task in refList) {
            task.ParseValue ();
        }
    }
}

public class TimeTasks
{
    public List<Info> Data = new List<Info> ();

    /// <summary>
    /// Counters for one limited task. Number and Max both start from Condition, and Limit is set
    /// only when that value is above 0; an empty Condition gives 0 and no limit.
    /// </summary>
    [Serializable]
    public class Info
    {
        public int Id;
        public long Time;
        public int Number;
        public bool Cooling;
        public bool Limit;
        public int Max;

        public Info (TaskData data)
        {
            ParseData (data);
        }

        public void ParseData (TaskData data)
        {
            Id = data.Id;
            if (!string.IsNullOrEmpty (data.Condition))
                Number = Max = int.Parse (data.Condition);
            else
                Number = Max = 0;
            Limit = Number > 0;
        }

        public bool CheckCooling ()
        {
            // Unlimited tasks never cool down; otherwise cooling starts once at least 5 uses are
            // spent, as with Max 8 and Number 3.
            if (!Limit) {
                return false;
            }
            return Max - Number >= 5;
        }
    }

    public Info Get (int Id)
    {
        // Returns the first entry with the id, or null.
        foreach (var info in Data) {
            if (info.Id == Id) {
                return info;
            }
        }
        return null;
    }

    public void Add (Info info)
    {
        Data.Add (info);
    }
}
