/*
 * Keeps a list of BaseAI components, which the constructor creates empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class MgrAI
{
    public List<BaseAI> aiList;
    public MgrAI () 
    {
        aiList = new List<BaseAI>();
    }
    // AI脚本
    // 暂时没用到.配的AI脚本
    public void ADDAi (PlayerCtrl _playerCtrl) 
    {
    }
}
