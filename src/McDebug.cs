/*
 * On-screen debug panel drawn with IMGUI. Update averages timeScale/deltaTime over one-second
 * windows for the FPS label. OnGUI switches between this panel and McDebugCheat through the two
 * static isShow flags. While isShow is true it draws a column of buttons at the right edge;
 * otherwise it hands drawing to the cheat panel. dealCoroutine can load a ResPath override from a
 * text file.
 */
using System.Collections;
using UnityEngine;

public class McDebug : MonoBehaviour {
    /// <summary>
    /// McDebugCheat places its controls from these static values. yOffset also sets how far the
    /// column sits from the right edge.
    /// </summary>
    public static float width = 80;
    public static float height = 30;
    public static float yOffset = 80;
    public static float yInterval = 20;

    public static string ResPath = "";
    public static bool StartRefreshCombat = false;
    private McDebugCheat debugCheat;
    public static bool isShow;

    public static float xOffset;

    public string Name = "";

    void Start () {
        // xOffset is computed once, so a later resolution change leaves the column where it was.
        xOffset = Screen.width - yOffset;
        isShow = true;
        // Created with new, it is attached to no GameObject and gets no Unity callbacks. Only this
        // OnGUI drives it.
        debugCheat = new McDebugCheat();
    }

    private int frames;
    private string fps;
    private float updateInterval = 1.0f;
    private float accum;
    private float timeLeft;

    void Update () {
        
       
        timeLeft -= Time.deltaTime;
        // At 60 frames per second and scale 1, each frame adds 60, so a window averages to 60.00.
        // The first frame closes a window at once because timeLeft starts at 0.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        // Interval ended - store the average fps and start new interval
        if (timeLeft <= 0.0)
        {
            fps = (accum / frames).ToString("f2");
            timeLeft = this.updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }


    private string connectIp = "";
    
    void OnGUI()
    {
        
        if (isShow)
        {
            // Setting both flags sends the next OnGUI pass into the cheat branch.
            if (GUI.Button(new Rect(xOffset, yOffset, width, height), "openDebug"))
            {
                isShow = false;
                McDebugCheat.isShow = true;
            }
            GUI.Label(new Rect(xOffset, yOffset + height, width, height), fps);
            if (GUI.Button(new Rect(xOffset, yOffset + 2 * height, width, height), "AllHero"))
            {
                JsonValue value = new JsonValue();
                value.Add("MailTitle", "gmtest1");
                value.Add("MailContent", "i am gm");
                var rewards = "";
                if (rewards.Length > 0)
                {
                    rewards = rewards.Remove(rewards.Length - 1);
                }
                value.Add("MailRewardString", rewards);
                value.Add("MailSenderName", "gm");
                value.Add("MailSenderIcon", "Avatar_1");
            }
            if (GUI.Button(new Rect(xOffset, yOffset + 3 * height, width, height), "Allskill"))
            {
                JsonValue value = new JsonValue();
                value.Add("MailTitle", "gmtest1");
                value.Add("MailContent", "i am gm");
                var rewards = "";
                // Collects each skill of type 0 as "itemId:0;" and then drops the trailing
                // semicolon. For example, ids 5 and 7 give "5:0;7:0".
                for (int i = 0; i < BaseRefDataSingleton<RefSkillList>.Instance.refList.Count; i++)
                {
                    if ((int)BaseRefDataSingleton<RefSkillList>.Instance.refList[i].skillType == 0)
                    {
                        rewards += BaseRefDataSingleton<RefSkillList>.Instance.refList[i].itemId + ":" + 0 + ";";
                    }
                }
                if (rewards.Length > 0)
                {
                    rewards = rewards.Remove(rewards.Length - 1);
                }
                value.Add("MailRewardString", rewards);
                value.Add("MailSenderName", "gm");
                value.Add("MailSenderIcon", "Avatar_1");
            }
            // The button's label is the Name field. Pressing it starts GetText.
            if (GUI.Button(new Rect(xOffset, yOffset + 5 * height, width, height), Name))
            {
                StartCoroutine(GetText());
            }

        }else{
            debugCheat.OnGuiUpdate();
           
        }
        

    }

    /// <summary>
    /// If the fetched body matches the expected text, the main panel hides. The using declaration
    /// disposes the request when the coroutine finishes.
    /// </summary>
    IEnumerator GetText()
    {
        using WWW myWWW = new WWW("http://203.0.113.10/helloWorld.php");
        yield return myWWW;
        if (myWWW.text.Equals("Hello World!"))
        {
            isShow = false;
        }
        print(myWWW.text);
    }

    public void Success(string[] datas)
    {
        foreach (string str in datas)
            DebugGame.Log("Success" + str, DebugColor.Null);
    }

    public void Error(string errorMessage)
    {
        DebugGame.Log("Error" + errorMessage, DebugColor.Null);
    }
    private string GetWriteToTxtPath()
    {
        return Application.persistentDataPath + "/DebugConfig.txt";
    }

    /// <summary>
    /// Reads DebugConfig.txt from persistent data through a file URL, polling isDone each frame. A
    /// non-empty body replaces ResPath; an error is only logged.
    /// </summary>
    public IEnumerator dealCoroutine()
    {
        string path = GetWriteToTxtPath();
        WWW www = new WWW("file://" + path);
        if (www == null)
        {
            yield break;
        }

        while (!www.isDone)
            yield return 0;

        //应用
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.text);
            if (!www.text.Equals(""))
            {
                ResPath = www.text;
            }

        }
    }

}
