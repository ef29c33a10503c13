public enum MissionState { A }
namespace AI { public class ConditionBase { public ConditionBase(string p) {} public virtual bool CheckCondition(CharacterBaseCtrl c) { return true; } } public enum AIFightState { A } }
public class HpBarCtrl : UnityEngine.MonoBehaviour {} public class MissionConfigItem {} public class GameModeBasic {} public class EndlessConfigData {} public class SubMonsData {} public class NineSkillsPanel : UnityEngine.MonoBehaviour {}
