/*
 * Opens a door once, with its animation and sound, then lets the local player walk through it to
 * the mission's next sub-step. OpenDoor starts OpenCollider, which turns the collider off for 1.1
 * seconds. When IsLevelUp is set, OpenCollider also spawns an effect, heals the player and then
 * opens the skill panel.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Door : MonoBehaviour
{
    private bool _open;

    private bool _enter;

    public bool Open => _open;

    public void OpenDoor()
    {
        // Repeated calls return here, so the animation, sound and coroutine run at most once per
        // door.
        if (_open)
        {
            return;
        }

        _open = true;
        transform.parent.GetComponent<Animator>().Play("Map_Door_open");
        MgrMusic.Instance.PlaySound(Vector3.zero, "OpenDoor", 1f, MgrMusic.SoundType.Sound2D, 1f);
        gameObject.SetActive(true);
        StartCoroutine(OpenCollider());
    }

    IEnumerator OpenCollider()
    {
        // The trigger stays off until the door has opened, so the player cannot pass early.
        GetComponent<Collider>().enabled = false;

        if (WndGameConsole.Instance.IsLevelUp)
        {
            var go = GamePool.instance.GetGO("109043", true, GamePool.PoolType.Effect);
            go.transform.parent = PlayerCtrl.LocalPlayerInstance.TranFx;
            go.transform.position = PlayerCtrl.LocalPlayerInstance.SelfTrans.position;
            PlayerCtrl.LocalPlayerInstance.Base_AddBlood(BasePrefData<TalentData>.Instance.GetValue(TalentEffectType.Heal), true);
        }

        yield return new WaitForSeconds(1.1f);
        if (WndGameConsole.Instance.IsLevelUp)
        {
            GameModeManager.Instance.UIFightBase.SkillPanel.OnOpen(false);
        }

        GetComponent<Collider>().enabled = true;
    }

    void OnTriggerStay(Collider other)
    {
        // _enter is never cleared, so the mission advances at most once, and never while the skill
        // panel is showing.
        if (_enter || GameModeManager.Instance.UIFightBase.SkillPanel.gameObject.activeSelf)
        {
            return;
        }

        PlayerCtrl hitplayer = other.GetComponent<PlayerCtrl>();
        if (hitplayer != null)
        {
            if (hitplayer == PlayerCtrl.LocalPlayerInstance)
            {
                _enter = true;
                PlayerCtrl.LocalPlayerInstance.SelfTrans.position = Vector3.up * 99999;
                GameModeManager.Instance.CurMission.NextSubStep();
            }
        }
    }
}
