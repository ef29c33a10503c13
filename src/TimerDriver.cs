/*
 * Keeps one scene-persistent component whose Update advances every timer once per frame through
 * Timer.UpdateAllTimer.
 */
using UnityEngine;

public class TimerDriver : MonoBehaviour
{
    private static TimerDriver _instance;

    public static TimerDriver Get
    {
        get
        {
            if (null == _instance)
            {
                // Reuses a TimerDriver already in the scene or creates a "TimerEntity" object,
                // whose Awake also registers it and keeps it across scene loads.
                _instance = FindObjectOfType<TimerDriver>() ?? new GameObject("TimerEntity").AddComponent<TimerDriver>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        Timer.UpdateAllTimer();
    }
}
