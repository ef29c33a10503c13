using System;

/// <summary>
/// Plain serializable record; fields keep these names so serialized skill data maps onto them, and
/// SortNum orders skills for display.
/// </summary>
[Serializable]
public class RefSkill
{
	public int		itemId;				//道具編號
	public string   displayName;		//名稱
	public IO.Operations.MySkillType   skillType;				//技能種類
	public string   skillIcon;			//技能圖
	public string   description;		//等級描述
	public IO.Operations.SkillActiveType skillActiveType;		//技能類型
	public string   skillTag;			//技能標籤
	public int      SortNum;			//排序用編號
	public int		quality;			//品質
}
