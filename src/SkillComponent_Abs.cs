/*
 * Abstract skill component for a character controller, with getter-only properties for the full
 * skill list and separate active and passive lists. Init must run first, since it binds the
 * controller and allocates the full list. Subclasses supply skill use, cooldowns, lookup and
 * adding or removing; the base implements only the passive-type check.
 */
using System.Collections.Generic;

public abstract class SkillComponent_Abs : IComponent
{
    /// <summary>
    /// Null until Init runs; each Init call replaces it with a new empty list.
    /// </summary>
    protected List<SkillEntityBase> _skills;
	protected CharacterBaseCtrl _ctrl;
	protected List<SkillEntity> _activeSkills = new List<SkillEntity>();
	protected List<SkillEntity_Passive> _passiveSkills = new List<SkillEntity_Passive>();

    public List<SkillEntityBase> Skills
    {
        get
        {
            return _skills;
        }
    }

    public List<SkillEntity> ActiveSkills 
	{
		get
		{
			return _activeSkills;
		}
	}

	public List<SkillEntity_Passive> PassiveSkills 
	{
		get 
		{
			return _passiveSkills;
		}
	}

    public abstract void Clear();

    public abstract void OnUpdate();

    /// <summary>
    /// The base body stores ctrl and allocates _skills without reading skillIds.
    /// </summary>
    public virtual void Init(CharacterBaseCtrl ctrl, string[] skillIds)
    {
        _ctrl = ctrl;
        _skills = new List<SkillEntityBase>();
    }

    protected abstract void UseSkill(string skillId,SkillTarget skillTarget,int skillStep);

    protected abstract void UsePassiveSkill(string skillId, SkillTarget skillTarget);

    protected abstract void UseSkillNoCondition(string skillId, SkillTarget skillTarget, int skillStep);

    public abstract bool InSkillCD(string skillId);

    public abstract void GoToPublicCD();

    public abstract SkillEntityBase GetSkillItemBySkillId(string id);

    public abstract void AddSkill(string skillId, bool needAI);

    public abstract void RemoveSkill(string skillId);

    /// <summary>
    /// Linear scan that returns true at the first passive whose config type matches; an empty list
    /// gives false.
    /// </summary>
    public bool HasPassiveType(SkillTrigger.ConditionType type)
	{
		foreach(var entity in _passiveSkills)
		{
			if(entity.ConfigItem.Type == type)
			{
				return true;
			}
		}
		return false;
	}

	public abstract SkillEntityBase GetSkillItemBySkillId(string id, bool checkCd);

	public abstract void AddPassive(string subPassiveId);

	public abstract void RemovePassive(string subPassiveId);

}
