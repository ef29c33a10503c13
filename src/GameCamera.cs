/*
 * Drives a follow camera and its screen shake. Start sizes the orthographic view to the screen
 * ratio, may letterbox the viewport, creates a Shake child if none is assigned and places the wall
 * transforms at the screen edges. LateUpdate then keeps the camera a fixed distance from target
 * and adds the Shake child's local offset, which the DOTween shake methods animate. AtkShake reads
 * per-skill shake settings and passes them to ShakeCamera, either at once or after a timer.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shake settings for one skill phase, with Delay in seconds; AtkShake ignores any item whose
/// Duration or Power is not positive.
/// </summary>
public struct CamShakeItem
{
    public GameCamera.SkillShakeType Type;
    public float Delay;
    public float Duration;
    public float Power;

    public CamShakeItem (GameCamera.SkillShakeType type, float delay, float duration, float power)
    {
        this.Delay = delay;
        Type = type;
        Duration = duration;
        Power = power;
    }
}


public class GameCamera : MonoBehaviour
{
    public static GameCamera instance;

    public float distance = 10.0f;
    public float OrthographicSize = 10.0f;
    public float height = 5;
    [Tooltip("跟随目标速度插值x，0<x<1，越大越快跟上")]
    public float FollowLerpSpeed = 0.1f;

    public Transform target;
    public bool IsWindowShow;
    public Transform CamWall;
    public Transform TopWall;
    public Transform LeftWall;
    public Transform RightWall;

    [HideInInspector]
    public Camera cam;
    [HideInInspector]
    public Transform camTransform;
    public Vector3 InitPos;
    private Vector3 lerpTargetPos;
    public Transform shake_T;

    private Tweener shakeTweener;

    private float curCameraSize;

    public static float CameraNearClip;

    void Awake()
    {
        // The static instance is the last GameCamera to wake, and AtkShake's shake calls go
        // through it.
        instance = this;
        CameraNearClip = 30;
    }

    IEnumerator Start()
    {
        WindowShow();
        cam = GetComponent<Camera>();
        cam.orthographicSize = 15;
        curCameraSize = cam.orthographicSize;
        camTransform = transform;
        lerpTargetPos = InitPos;
        // The size is scaled by 0.5625 × height / width, so a 1080×1920 screen gives a factor of 1
        // and a 1080×2340 screen about 1.22.
        OrthographicSize *= 0.5625f / Screen.width * Screen.height;
        cam.orthographicSize = OrthographicSize;

        if (shake_T == null)
        {
            shake_T = new GameObject("Shake").transform;
            shake_T.parent = transform;
            shake_T.localPosition = Vector3.zero;
            shake_T.localRotation = Quaternion.identity;
        }

        //特定的东西管用自动引导
        if (GameDataManager.IsOpenGuide)
        {
            FollowLerpSpeed = 1f;
            // This wait also delays placing the walls below.
            yield return new WaitForSeconds(3f);
            FollowLerpSpeed = 0.1f;
        }

        // CamWall sits at the bottom centre of the screen at depth CameraNearClip (30, set in
        // Awake), and TopWall sits at the top centre at depth 50.
        CamWall.position = cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, 0, CameraNearClip));
        TopWall.position = cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height, 50));
    }
    void LateUpdate()
    {
        if (!target)
            return;

        // With t at 1 the lerp returns target.position, so the camera tracks the target exactly
        // every frame.
        lerpTargetPos = Vector3.Lerp(lerpTargetPos, target.position, 1f);

        Quaternion rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
        Vector3 position = lerpTargetPos;
        position -= rotation * Vector3.forward * Mathf.Abs(distance);
        position.y = lerpTargetPos.y + Mathf.Abs(height);
        transform.position = position;
        transform.LookAt(lerpTargetPos);
        // After LookAt, the position is reset along the new forward so the camera sits exactly
        // |distance| from the target on its view ray; height only sets the viewing angle.
        transform.position = lerpTargetPos - (transform.forward * Mathf.Abs(distance));

        transform.position += shake_T.localPosition;
    }
    //窗口显示
    void WindowShow()
    {
        if (IsWindowShow)
        {
            // Uses the same ratio as Start. Above 1, the viewport keeps width 0.818 and shrinks
            // its height, so r 1.21875 gives a height of about 0.635 centred at y 0.182. Otherwise
            // the width shrinks to 0.818 × r and is centred horizontally.
            float r = 0.5625f / Screen.width * Screen.height;
            if (r > 1)
            {
                GetComponent<Camera>().rect = new Rect(0.091f, (1f - 0.774f / r) * 0.5f, 0.818f, 0.774f / r);
            }
            else
            {
                GetComponent<Camera>().rect = new Rect((1 - 0.818f * r) * 0.5f, 0.113f, 0.818f * r, 0.774f);
            }
        }
    }

    public void SetTarget(Transform t)
    {
        target = t;
    }

    public void ShakeCamera_BeAtk()
    {
        // A running shake is killed and the offset reset to zero so shakes never stack; a 0.5 s
        // shake of strength 0.1 follows.
        if (shakeTweener != null && shakeTweener.IsPlaying())
        {
            shakeTweener.Kill();
        }

        shake_T.localPosition = Vector3.zero;
        shakeTweener = shake_T.DOShakePosition(0.5f, 0.1f);

    }

    public void ShakeCamera(float power, float time = 0.3f)
    {
        if (shakeTweener != null && shakeTweener.IsPlaying())
        {
            shakeTweener.Kill();
        }
        shake_T.localPosition = Vector3.zero;
        shakeTweener = shake_T.DOShakePosition(time, power);
    }
    public enum SkillShakeType
    {
        Cast,
        Fire,
        Hit,
    }
    public void AtkShake(string skillId, SkillShakeType type)
    {
        RuneSkillData data = SkillTrigger.ParseSkillTxt.Instance.GetRuneSkillData(skillId);
        if (data == null)
        {
            return;
        }
        CamShakeItem csItem = new CamShakeItem();

        switch (type)
        {
            case SkillShakeType.Cast:
                csItem = data.CastShake;
                break;
            case SkillShakeType.Fire:
                csItem = data.FireShake;
                break;
            case SkillShakeType.Hit:
                csItem = data.HitShake;
                break;
        }
        if (csItem.Duration > 0 && csItem.Power > 0)
        {
            if (csItem.Delay > 0)
            {
                // Delay is converted from seconds to whole milliseconds by truncation, so 0.25 s
                // becomes 250.
                TimerSystem.Inst.AddTimer((int)(csItem.Delay *1000),()=>{ instance.ShakeCamera(csItem.Power, csItem.Duration);  }, false);
            }
            else
            {
                instance.ShakeCamera(csItem.Power, csItem.Duration);
            }
        }
    }
}
