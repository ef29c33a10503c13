/*
 * Drives a reward chest. Init places it 20 units up above pos and finds the layer-18 ground below.
 * Update drops it there over 0.25 s, shows smoke just before landing and plays its animation.
 * About 0.3 s after landing it shakes the camera and spawns one ChestItem icon per reward id. The
 * icons fly along an arc for TotalTime seconds, then each returns to the on-screen gold counter
 * and is recycled, and the first one adds the stored gold to the console total.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestLogic : MonoBehaviour
{
    public GameObject Fx;
    public AnimationCurve Curve;
    /// <summary>
    /// Kept at least 1 in the Inspector. Icons fly until this many seconds after spawning, then
    /// switch to returning.
    /// </summary>
    [Min(1)] 
    public float TotalTime;
    public GameObject Smoke;
    
    private float _time;
    private float _dropTotalTime = 0.25f;
    /// <summary>
    /// The open delay is counted after the drop ends, so icons spawn once _time reaches 0.55 s
    /// after Init (0.55 - 0.3 &gt;= 0.25).
    /// </summary>
    private float _openDelay = 0.3f;

    private Transform _selfTrans;
    private List<int> _rewards;
    private bool _spawn;
    private Vector3 _endPos;
    private int _addGold;
    private Vector3 _startPos;
    public void Init(Vector3 pos, List<int> rewards, int addGold)
    {
        _addGold = addGold;
        Fx.SetActive(false);
        _rewards = rewards;
        _selfTrans = transform;
        // Height is forced to 20 whatever pos holds. If the ray hits nothing, _endPos keeps
        // whatever it held before.
        pos.y = 20f;
        _selfTrans.position = pos;
        _startPos = pos;
        // The fixed -90 yaw defines _selfTrans.forward, which CreateItems uses to pick landing
        // directions.
        _selfTrans.rotation = Quaternion.Euler(0f, -90f, 0f);
        _time = 0f;
        _spawn = false;
        
        if (Physics.Raycast(new Ray(pos, Vector3.down), out RaycastHit hit, 50f, 1 << 18))
        {
            _endPos = hit.point;
        }
        Smoke.SetActive(false);
    }

    private List<ChestItem> _list = new List<ChestItem>();
    private void CreateItems()
    {
        Fx.SetActive(true);
        var count = _rewards.Count;
        for (int i = 0; i < count; i++)
        {
            // A null lookup means the id has no equipment entry, so it is shown with the gold
            // icon.
            var itemData = BaseRefDataSingleton<RefEquipList, EquipData>.Instance.Get(_rewards[i]); 
            var item = new ChestItem();
            var iconName = itemData == null ? "Icon_Gold" : itemData.IconName;

            item.Chest = GamePool.instance.GetGO(iconName, true, GamePool.PoolType.Icon);
            // Only the first icon carries the gold amount, so Back adds it once per chest.
            if (i == 0)
            {
                item.AddGold = _addGold;
            }

            item.Trans = item.Chest.transform;
            item.Trans.rotation = Quaternion.Euler(-45f, -90f, 0f);
            
            if (iconName.Equals("Icon_Gold"))
            {
                item.MaxHigh = 10 - i * 5 / count;
                item.Trans.localScale = Vector3.one * 0.0035f;
                item.EndPos = _selfTrans.position + Quaternion.Euler(0f, Random.Range(0, 360), 0f) * _selfTrans.forward * (float)Random.Range(4, 7);
            }
            else if (iconName.Contains("Equip") || iconName.Contains("Weapon"))
            {
                item.MaxHigh = 8f;
                item.Trans.localScale = Vector3.one * 0.008f;
                // The quality effect is picked by the item's Quality suffix and parented under the
                // icon with fixed local placement. Back recycles it together with the icon.
                var go = GamePool.instance.GetGO("109061_"+itemData.Quality, true, GamePool.PoolType.Effect);
                // Equipment lands 8 units out within 60 degrees either side of forward. Gold and
                // items land 4 to 6 units out in any direction, because the integer Random.Range
                // excludes its maximum.
                item.EndPos = _selfTrans.position + Quaternion.Euler(0f, Random.Range(-60, 60), 0f) * _selfTrans.forward * 8f;

                go.transform.parent = item.Trans;
                item.QualityFx = go;
                go.transform.localPosition = new Vector3(0,-207,90);
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = new Vector3(300, 100, 300);
            }
            else if (iconName.Contains("Item"))
            {
                item.MaxHigh = 10 - i * 5 / count;
                item.Trans.localScale = Vector3.one * 0.005f;
                item.EndPos = _selfTrans.position + Quaternion.Euler(0f, Random.Range(0, 360), 0f) * _selfTrans.forward * (float)Random.Range(4, 7);
            }
            // Every icon gets the same grey tint.
            item.Chest.GetComponent<SpriteRenderer>().color = new Color(0.7647059f, 0.7647059f, 0.7647059f, 1f);
            
            item.FlyTotalTime = Random.Range(0.8f, 1.2f);
            item.StartPos = _selfTrans.position;
            item.Curve = Curve;
            // Delay comes out 0 for every item, so all icons start flying in the same frame.
            item.Delay = 0f * i;
            // The gold counter's UI position is turned into a world point with the main camera
            // once, at spawn time.
            item.BackPos = Camera.main.ScreenToWorldPoint(BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.mono.transGold.position);
            // Integer division: with count 4, i = 2 gives 10 - 10/4 = 8, and i = 0 always gives
            // 10. This value is the one the flight uses, whatever branch ran above.
            item.MaxHigh = 10 - i * 5 / count;
    
            _list.Add(item);
    
        }
    }

    private void Update()
    {
        _time += Time.deltaTime;
        if (!_spawn)
        {
            // Smoke appears 0.05 s before the chest reaches the ground.
            if (_time >= _dropTotalTime - 0.05f && !Smoke.activeSelf)
            {
                Smoke.SetActive(true);
            }
            if (_time >= _dropTotalTime)
            {
                // After landing, the position snaps to _endPos and Animation.Play is called every
                // frame until the open delay has passed.
                _selfTrans.position = _endPos;
                GetComponent<Animation>().Play();
            }
            else
            {
                _selfTrans.position = Vector3.Lerp(_startPos, _endPos, _time / _dropTotalTime);
            }

            if (_time - _openDelay >= _dropTotalTime)
            {
                GameCamera.instance.ShakeCamera(1f, 0.3f);
                _spawn = true;
                CreateItems();
                // _time is reset here, so from now on it measures flight time against TotalTime.
                _time = 0f;
            }
        }
        else
        {
            var count = _list.Count;
            for (int i = 0; i < count; i++)
            {
                // Once TotalTime is reached, every item gets Back instead of OnUpdate each frame.
                // Back itself returns early after the item stops.
                if (_time >= TotalTime)
                {
                    if (Fx.activeSelf)
                    {
                        Fx.SetActive(false);
                    }
                    _list[i].Back();
                }
                else
                {
                    _list[i].OnUpdate();
                }
            }
        }
    }

    /// <summary>
    /// Per-icon state for one reward. ChestLogic calls either OnUpdate (flight) or Back (return) on
    /// it each frame.
    /// </summary>
    public class ChestItem
    {
        public int AddGold;
        public AnimationCurve Curve;
        public GameObject Chest;
        public GameObject QualityFx;
        public Transform Trans;
        public float FlyTotalTime;
        public Vector3 StartPos;
        public Vector3 EndPos;
        public float MaxHigh;
        public float Delay;
        private float _backTotalTime = 0.4f;
        
        private float FlyTime;
        private bool _back;
        private Vector3 _pos;
        public Vector3 BackPos;
        private bool _stop;
        public void OnUpdate()
        {
            if (_stop)
            {
                return;
            }
            FlyTime += Time.deltaTime;
            if (FlyTime - Delay <= 0f)
            {
                return;
            }
            if (FlyTime - Delay <= FlyTotalTime)
            {
                // The horizontal position lerps from start to end, while the height is 1 plus
                // MaxHigh times Curve at the same normalized time. For example, MaxHigh 8 and
                // Curve 0.5 give y = 5. After the flight time the icon stays at its last point.
                _pos = Vector3.Lerp(StartPos, EndPos, (FlyTime - Delay) / FlyTotalTime);
                _pos.y = 1f + MaxHigh * Curve.Evaluate((FlyTime - Delay) / FlyTotalTime);
                if (_pos.y < 0)
                {
                    Debug.LogError(MaxHigh+",,"+Curve.Evaluate((FlyTime - Delay) / FlyTotalTime));
                }
                Trans.position = _pos;
            }
        }

        /// <summary>
        /// The first call only arms the return and resets the timer. Later calls lerp from the last
        /// arc position to BackPos over 0.4 s, then recycle the icon and its quality effect.
        /// </summary>
        public void Back()
        {
            if (_stop)
            {
                return;
            }
            if (!_back)
            {
                _back = true;
                FlyTime = 0f;
            }
            else
            {
                FlyTime += Time.deltaTime;
                Trans.position = Vector3.Lerp(_pos, BackPos, FlyTime / _backTotalTime);
                if (FlyTime >= _backTotalTime)
                {
                    Trans.position = BackPos;
                    _stop = true;
                    if (QualityFx != null)
                    {
                        GamePool.instance.RecycleGO(QualityFx.name, QualityFx.transform);
                    }
                    GamePool.instance.RecycleGO(Chest.name, Trans);
                    // AddGold is nonzero only on the first item, so the console total and its text
                    // change once per chest.
                    if (AddGold != 0)
                    {
                        BaseWndSingleton<WndGameConsole, WndGameConsoleMono>.Instance.gold += AddGold;
                        BaseWndSingleton<WndGameConsole,WndGameConsoleMono>.Instance.mono.txtGold.text = BaseWndSingleton<WndGameConsole,WndGameConsoleMono>.Instance.gold.ToString();
                    }
                }
            }
        }
    }
}
