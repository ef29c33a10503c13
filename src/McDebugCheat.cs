/*
 * Second page of the debug panel, drawn through OnGuiUpdate. Text fields edit a reward string and
 * a user id. Cheat builds a mail-shaped JsonValue from them and saves the reward string to
 * PlayerPrefs, so it reappears next time. Back and CloseDebug flip the static flags shared with
 * McDebug. IpAndPort and IsOpenGuideAndCG are static settings cached in memory and persisted in
 * PlayerPrefs.
 */
using UnityEngine;
using System;

public class McDebugCheat : MonoBehaviour {

    public static bool isShow;

    private string ItemInfo = "";
    private string UserId = "";

    public McDebugCheat()
    {
        // PlayerPrefs.GetString returns an empty string when the key was never saved.
        ItemInfo = PlayerPrefs.GetString("cheatSting");
    }

    public void OnGuiUpdate()
    {
        if (isShow)
        {
            
            if (GUI.Button(new Rect(McDebug.xOffset, McDebug.yOffset, McDebug.width, McDebug.height), "Back"))
            {
                isShow = false;
                McDebug.isShow = true;
            }

            // The text fields sit in their own column at Screen.width-150, beside the buttons at
            // McDebug.xOffset. Every row steps down by McDebug.height.
            ItemInfo = GUI.TextField(new Rect(Screen.width-150, McDebug.yOffset + McDebug.height, 200, McDebug.height),ItemInfo);
            UserId = GUI.TextField(new Rect(Screen.width-150, McDebug.yOffset + 2 * McDebug.height, 200, McDebug.height),UserId);
            if (GUI.Button(new Rect(McDebug.xOffset, McDebug.yOffset + 3 * McDebug.height, McDebug.width, McDebug.height), "Cheat"))
            {
                // 创建消息MAP
                JsonValue value = new JsonValue();

                value.Add("MailTitle", "gmtest1");
                value.Add("MailContent", "i am gm");
                value.Add("MailRewardString", ItemInfo);
                value.Add("MailSenderName", "gm");
                value.Add("MailSenderIcon", "Avatar_1");
                value.Add("MailSendToId", UserId);
                PlayerPrefs.SetString("cheatSting",ItemInfo);
            }

            // This clears both flags, so McDebug falls through to this method, which then draws
            // nothing. The panel stays hidden until a flag is set again.
            if (GUI.Button(new Rect(McDebug.xOffset, McDebug.yOffset + 4 * McDebug.height, McDebug.width, McDebug.height), "CloseDebug"))
            {
                McDebug.isShow = false;
                isShow = false;
            }
            // Assigning every frame goes through the setter, which writes PlayerPrefs only when
            // the text differs from the stored value.
            IpAndPort = GUI.TextField(new Rect(Screen.width-150, McDebug.yOffset + 5 * McDebug.height, 200, McDebug.height),IpAndPort);
            GUI.Button(new Rect(McDebug.xOffset, McDebug.yOffset + 6 * McDebug.height, McDebug.width, McDebug.height), "SetIPAndPort");
            IsOpenGuideAndCG = GUI.Toggle(new Rect(Screen.width-150, McDebug.yOffset + 6 * McDebug.height, 200, McDebug.height), IsOpenGuideAndCG,"OpenGuideAndCG");
        }
    }
    private static string ipAndPort = "";
    /// <summary>
    /// The getter treats an empty cache as unloaded and rereads PlayerPrefs. The setter compares
    /// against PlayerPrefs, not the cache, and changes the cache only when they differ.
    /// </summary>
    public static string IpAndPort
    {
        get {
            if (ipAndPort.Equals(string.Empty))
            {
                ipAndPort = PlayerPrefs.GetString("localSetIpPort");
                return ipAndPort;
            }
            return ipAndPort;
        }
        set {
            if (!PlayerPrefs.GetString("localSetIpPort").Equals(value))
            {
                ipAndPort = value;
                PlayerPrefs.SetString("localSetIpPort", value);
            }
        }
    }
    private static bool isOpenGuideAndCG = true;
    /// <summary>
    /// Defaults to true when no key exists. Otherwise a stored 1 means true and any other number
    /// false.
    /// </summary>
    public static bool IsOpenGuideAndCG
    {
        get {
            if (PlayerPrefs.HasKey("localSetIsOpenGuideAndCG"))
            {
                isOpenGuideAndCG = PlayerPrefs.GetInt("localSetIsOpenGuideAndCG") == 1 ? true : false;
            }
            return isOpenGuideAndCG;
        }
        set
        {
            // PlayerPrefs is written only when the key is missing or holds the other 0/1 value.
            // The cached field is updated in every case.
            if (PlayerPrefs.HasKey("localSetIsOpenGuideAndCG"))
            {
                if(PlayerPrefs.GetInt("localSetIsOpenGuideAndCG") == (value ? 1 : 0))
                {

                }else{
                    if (value)
                    {
                        PlayerPrefs.SetInt("localSetIsOpenGuideAndCG", 1);
                    }else{
                        PlayerPrefs.SetInt("localSetIsOpenGuideAndCG", 0);
                    }
                }
            }else{
                PlayerPrefs.SetInt("localSetIsOpenGuideAndCG", (value ? 1 : 0));
            }
            
            isOpenGuideAndCG = value;
        }
    }

}
