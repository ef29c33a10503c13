/*
 * Singleton registry for skill configuration. Init runs once: it sets up the passive config and
 * constructs one instance of each hand-listed config class. SkillDic holds trigger lists parsed
 * from text, and ConfigDic holds raw config strings by id. SkillConfigDic holds config objects by
 * id, which GetSkillMain uses to build a skill for an owner. LoadConfig keeps no reference to what
 * it creates; SkillConfigDic is filled only through AddConfig.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SkillTrigger;
using Random = UnityEngine.Random;
using SkillTrigger.Lua;
using Newtonsoft.Json.Linq;

namespace SkillTrigger
{
    /// <summary>
    /// 处理本地技能配置表格，未处理文件
    /// </summary>
    public class ParseSkillTxt : BaseMgrSingleton<ParseSkillTxt>
    {
        /// <summary>
        /// Makes Init do its work only once.
        /// </summary>
        bool _isInit = false;
        public PassiveSkillConfig PassiveSkillConfig = new PassiveSkillConfig();
        
        public Dictionary<string, SkillTxt> SkillDic = new Dictionary<string, SkillTxt>();
        public Dictionary<string, RuneSkillData> RuneSkillDic = new Dictionary<string, RuneSkillData>();
        public Dictionary<string, RuneSkillData> SubPassiveDic = new Dictionary<string, RuneSkillData>();
            
        /// <summary>
        /// Raw config strings by skill id; the first string stored for an id is kept.
        /// </summary>
        Dictionary<string, string> ConfigDic = new Dictionary<string, string>();
        /// <summary>
        /// Config objects by id; a duplicate id is rejected with an error log.
        /// </summary>
        Dictionary<string, SkillConfigBase_Abs> SkillConfigDic = new Dictionary<string, SkillConfigBase_Abs>();

        /// <summary>
        /// Init
        /// </summary>
        public void Init()
        {
            if (!_isInit)
            {
                PassiveSkillConfig.Init();

                // _isInit is set after LoadConfig, so if LoadConfig throws, a later Init call runs
                // the setup again.
                LoadConfig();
                _isInit = true;
            }
        }

        /// <summary>
        /// Parse
        /// </summary>
        /// <param name="skillId"></param>
        /// <param name="str"></param>
        public void Parse(string skillId, string str)
        {
            // Only the parts before the last ';' are read. "A(1);B(x,y);" splits into three parts
            // and yields A with "1" and B with "x,y". Text after the final ';' is ignored.
            var parts = str.Split(';');
            // Text with no ';' gives zero triggers.
            var triggerNum = parts.Length > 1 ? parts.Length - 1 : 0; 
            SkillTxt skillTxt = new SkillTxt();
            skillTxt.SkillId = skillId;
            skillTxt.TriggerName = new string[triggerNum];
            skillTxt.TriggerParam = new string[triggerNum];
                    
            for (int i = 0; i < triggerNum; i++)
            {
                // Empty parts, as from ";;", leave null entries at that index in both arrays.
                if (parts[i].Length > 0)
                {
                    // The name is the text before the first '(' and the parameter is the text up
                    // to the last ')', so nested parentheses stay in the parameter. A part without
                    // '(' makes Substring throw.
                    int indexLeft = parts[i].IndexOf('(');
                    int indexRight = parts[i].LastIndexOf(')');
                    skillTxt.TriggerName[i] = parts[i].Substring(0, indexLeft).Trim();
                    skillTxt.TriggerParam[i] = parts[i].Substring(indexLeft + 1, indexRight - indexLeft - 1).Trim();
                }
            }

            // Parsing the same id again replaces the earlier result.
            if (!SkillDic.ContainsKey(skillId))
            {
                SkillDic.Add(skillId, skillTxt);
            }
            else
            {
                SkillDic[skillId] = skillTxt;
            }
        }

        /// <summary>
        /// 创建技能主体
        /// </summary>
        public SkillMain GetSkillMain(string ownerId, string skillId)
        {
            // An unknown id gives null, which callers must check.
            if (SkillConfigDic.ContainsKey(skillId))
            {
                return SkillConfigDic[skillId].GetSkillMain(ownerId);
            }

            return null;
        }
        
        /// <summary>
        /// Only looks up RuneSkillDic and adds nothing to it. An empty id returns null before the
        /// lookup.
        /// </summary>
        public RuneSkillData AddRuneSkillData(string skillId)
        {
            if (skillId.Length <= 0)
            {
                return null;
            }

            RuneSkillData runeData = null;
            if (RuneSkillDic.ContainsKey(skillId))
            {
                runeData = RuneSkillDic[skillId];
            }
            return runeData;
        }

        public RuneSkillData GetRuneSkillData(string skillId)
        {
            if (RuneSkillDic.ContainsKey(skillId))
            {
                return RuneSkillDic[skillId];
            }
            return null;
        }
        
        /// <summary>
        /// 添加配置表
        /// </summary>
        public void AddConfigStr(string skillId, string configStr)
        {
            // A later string for an existing id is silently ignored; Parse, by contrast,
            // overwrites.
            if (!ConfigDic.ContainsKey(skillId))
            {
                ConfigDic.Add(skillId, configStr);
            }
        }

        /// <summary>
        /// 获取配置表
        /// </summary>
        public string GetConfigStr(string skillId)
        {
            if (ConfigDic.ContainsKey(skillId))
            {
                return ConfigDic[skillId];
            }

            // A missing id gives an empty string, not null.
            return "";
        }

        void LoadConfig()
        {
            // Each line creates a config object that is not kept here; only classes named in this
            // list are constructed.
            new Skill_20000021();
            new Skill_20000022();
            new Skill_20000023();
            new Skill_20000024();
            new Skill_20000025();
            new Skill_20000026();
            new Skill_20000027();
            new Skill_20000028();
            new Skill_20000035();
            new Skill_20000036();
            new Skill_20000037();
            new Skill_20000041();
            new Skill_20000042();
            new Skill_20000043();
            new Skill_20000044();
            new Skill_20000045();
            new Skill_20000046();
            new Skill_20000047();
            new Skill_20000048();
            new Skill_20000049();
            new Skill_20000050();
            new Skill_20000051();
            new Skill_20000053();
            new Skill_20000054();
            new Skill_20000055();
            new Skill_20000056();
            new Skill_20000057();
            new Skill_20000058();
            new Skill_20000059();
            new Skill_20000060();
            new Skill_20000061();
            new Skill_20000062();
            new Skill_20000064();
            new Skill_20000065();
            new Skill_20000074();
            new Skill_20000075();
            new Skill_20000076();
            new Skill_20000077();
            new Skill_20000078();
            new Skill_20000079();
            new Skill_20000080();
            new Skill_20000081();
            new Skill_20000082();
            new Skill_20000083();
            new Skill_20000084();
            new Skill_20000085();
            new Skill_20000086();
            new Skill_20000087();
            new Skill_20000088();
            new Skill_20000089();
            new Skill_20000090();
            new Skill_20000091();
            new Skill_20000092();
            new Skill_20000093();
            new Skill_20000094();
            new Skill_20000097();
            new Skill_20000098();
            new Skill_20000099();
            new Skill_20000100();
            new Skill_20000101();
            new Skill_20000102();
            new Skill_20000103();
            new Skill_20000111();
            new Skill_20000112();
            new Skill_20000113();
            new Skill_20000114();
            new Skill_20000115();
            new Skill_20000116();
            new Skill_20000117();
            new Skill_20000118();
            new SkillConfig_ChongFeng();
            new SkillConfig_GuaiWuDanMu();
        }

        public void AddConfig(string key, SkillConfigBase_Abs value)
        {
            // A second config for the same key keeps the first and logs an error naming the new
            // type.
            if (!SkillConfigDic.ContainsKey(key))
            {
                SkillConfigDic.Add(key, value);
            }
            else
            {
                Debug.LogErrorFormat("技能重复，id:{0} Type: {1}", key, value.GetType() );
            }
        }

        /// <summary>
        /// The same lookup as GetSkillMain, but it returns the config object itself, or null.
        /// </summary>
        public SkillConfigBase_Abs GetConfig(string key)
        {
            if (SkillConfigDic.ContainsKey(key))
            {
                return SkillConfigDic[key];
            }

            return null;
        }
    }
}
