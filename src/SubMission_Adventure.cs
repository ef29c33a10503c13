/*
 * Places an adventure event at the door. Init picks the event id, where 0 draws a random one for
 * the chapter; CreateModel then ends the battle and puts the pooled Adventure model at the door's
 * position and yaw.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

public class SubMission_Adventure : SubMission
{
    public int eventId ;
    public AdventureModel model;
    
    public void Init(int chapter,int id)
    {
        if (id == 0)
        {
            eventId = BaseRefDataSingleton<RefGameEventList, GameEventData>.Instance.Random(chapter);
        }else
        {
            eventId = id;
        }
        CreateModel();
    }

    private void CreateModel()
    {
        
        PlayerCtrl.LocalPlayerInstance.Notify.broadcast((ushort)Notifier.BattleEnd, true);
        var go = GamePool.instance.GetGO("Adventure", true, GamePool.PoolType.Model);

        Door door = GameModeManager.Instance.CurMission.Door;
        go.transform.position = door.transform.position;
        go.transform.rotation = Quaternion.Euler(0f, door.transform.eulerAngles.y, 0f);
        model = go.GetComponent<AdventureModel>();
        model.Init(eventId);
    }
}
