/*
 * Drives the debug panel McDebug and its cheat page McDebugCheat through the host's immediate-mode
 * GUI. Host.GuiClick, GuiType and GuiToggle act on controls, and Host.GuiDrawn lists what the last
 * step drew. The pages' visibility is static (McDebug.isShow, McDebugCheat.isShow) and their
 * settings go to PlayerPrefs, so the tests read both after stepping. The last tests step small
 * components (ScaleTween, RotationSelf, the destroy helpers, the mesh combiner) and check their
 * transforms, lifetimes and meshes.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class DebugPanelAndComponentTests : GameTest
{
    private static McDebug OpenPanel()
    {
        McDebug panel = new GameObject("McDebug").AddComponent<McDebug>();
        // The cheat page's static flag is cleared so the panel opens on its main page, whatever an
        // earlier test left.
        McDebugCheat.isShow = false;
        Host.Run(2);
        return panel;
    }

    private static void Click(string label)
    {
        Host.GuiClick(label);
        // Two steps let the click be handled and the page be drawn again.
        Host.Run(2);
    }

    [Fact]
    public void PanelShowsItsFrameRateAndButtons()
    {
        OpenPanel();
        Host.Run(40);

        // Button labels are drawn in brackets; 30.00 is the frame rate shown after 40 steps.
        Assert.Equal(new[] { "[openDebug]", "30.00", "[AllHero]", "[Allskill]", "[]" }, Host.GuiDrawn);
    }

    [Fact]
    public void CheatPageKeepsTheTypedRewardStringAndCloses()
    {
        OpenPanel();
        Click("openDebug");
        Assert.True(McDebugCheat.isShow && !McDebug.isShow);
        Assert.Contains("[Cheat]", Host.GuiDrawn);

        // Types into the first text field, the reward string that the Cheat button saves.
        Host.GuiType(0, "1001:5");
        Click("Cheat");
        Assert.Equal("1001:5", PlayerPrefs.GetString("cheatSting"));
        Click("Back");
        Assert.True(McDebug.isShow && !McDebugCheat.isShow);

        // A restart: the page comes back with the saved string.
        Host.Reset();
        OpenPanel();
        Click("openDebug");
        // A text field's content is drawn in angle brackets; the saved string is back after the
        // reset.
        Assert.Equal("<1001:5>", Host.GuiDrawn[1]);

        Click("CloseDebug");
        Host.Step();
        Assert.False(McDebug.isShow || McDebugCheat.isShow);
        Assert.Empty(Host.GuiDrawn);
    }

    [Fact]
    public void CheatPageStoresTheAddressAndTheGuideToggle()
    {
        OpenPanel();
        Click("openDebug");
        Assert.True(McDebugCheat.IsOpenGuideAndCG);

        // Index 2 is the address field. The guide toggle starts on, so one toggle turns it off and
        // it is drawn unchecked.
        Host.GuiType(2, "127.0.0.1:9000");
        Host.GuiToggle("OpenGuideAndCG");
        Host.Step();

        Assert.Equal("127.0.0.1:9000", PlayerPrefs.GetString("localSetIpPort"));
        Assert.Equal(0, PlayerPrefs.GetInt("localSetIsOpenGuideAndCG"));
        Assert.False(McDebugCheat.IsOpenGuideAndCG);
        Assert.Contains("[ ] OpenGuideAndCG", Host.GuiDrawn);
    }

    [Fact]
    public void AddressPropertyWritesOnlyOnChange()
    {
        Host.Reset();
        McDebugCheat.IpAndPort = "10.0.0.1:1";
        PlayerPrefs.SetString("localSetIpPort", "10.0.0.2:2");

        // The setter compares with the saved preference, which already holds this value, so
        // nothing is stored and the getter still gives the earlier one.
        McDebugCheat.IpAndPort = "10.0.0.2:2";

        Assert.Equal("10.0.0.1:1", McDebugCheat.IpAndPort);
        McDebugCheat.IpAndPort = "10.0.0.3:3";
        Assert.Equal("10.0.0.3:3", PlayerPrefs.GetString("localSetIpPort"));
    }

    [Fact]
    public void AllSkillReadsTheSkillTable()
    {
        OpenPanel();
        Click("Allskill");

        Assert.Equal(2, RefSkillList.Instance.refList.Count(s => (int)s.skillType == 0));
    }

    [Fact]
    public void NameButtonFetchesThePageAndHidesThePanelOnHelloWorld()
    {
        // Port 0 lets the system pick a free port; the reply's Content-Length of 12 is the length
        // of its body.
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        string request = null;
        Task serve = Task.Run(() =>
        {
            using TcpClient client = server.AcceptTcpClient();
            NetworkStream stream = client.GetStream();
            var buffer = new byte[4096];
            request = Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
            byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 12\r\nConnection: close\r\n\r\nHello World!");
            stream.Write(answer, 0, answer.Length);
        });
        // AddressMap sends the address the panel asks for to this local listener.
        Host.AddressMap["203.0.113.10"] = "127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
        try
        {
            OpenPanel().Name = "Name";
            Host.Step();
            Click("Name");
            // Waits for up to 500 rounds of 10 ms, stepping the host each round, until the panel
            // hides.
            for (int i = 0; i < 500 && McDebug.isShow; i++)
            {
                Thread.Sleep(10);
                Host.Step();
            }

            Assert.False(McDebug.isShow);
            Assert.StartsWith("GET /helloWorld.php ", request);
        }
        finally
        {
            // The map is cleared and the listener stopped even when an assertion fails, since
            // AddressMap is shared.
            Host.AddressMap.Clear();
            server.Stop();
            serve.Wait(1000);
        }
    }

    [Fact]
    public void DebugConfigFileSetsTheResourcePath()
    {
        System.IO.Directory.CreateDirectory(DataPath);
        System.IO.File.WriteAllText(DataPath + "/DebugConfig.txt", "Res/Debug");
        McDebug panel = OpenPanel();

        // The loop polls for up to 100 rounds of 10 ms until the coroutine has read the path from
        // DebugConfig.txt.
        panel.StartCoroutine(panel.dealCoroutine());
        for (int i = 0; i < 100 && McDebug.ResPath != "Res/Debug"; i++)
        {
            Thread.Sleep(10);
            Host.Step();
        }

        Assert.Equal("Res/Debug", McDebug.ResPath);
    }

    [Fact]
    public void ScaleTweenGrowsZFromZeroOverOneSecond()
    {
        var go = new GameObject("Fx");
        go.transform.localScale = new Vector3(2, 2, 2);
        go.AddComponent<ScaleTween>();
        // Adding ScaleTween sets z to 0 at once. After 15 steps z is about halfway, 1 of 2, and
        // after 35 steps it is back to 2.
        Assert.Equal(new Vector3(2, 2, 0), go.transform.localScale);

        Host.Run(15);
        Assert.Equal(1f, go.transform.localScale.z, 2);
        Host.Run(20);
        Assert.Equal(new Vector3(2, 2, 2), go.transform.localScale);
    }

    [Fact]
    public void RotationSelfTurnsAtItsSpeed()
    {
        RotationSelf spin = new GameObject("Spin").AddComponent<RotationSelf>();
        spin.speed = 90;

        // A speed of 90 held for 30 steps ends at 90 degrees.
        Host.Run(30);

        Assert.Equal(90f, spin.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void DelayedDestroyAndDestroyParentRemoveTheirObjects()
    {
        var parent = new GameObject("Parent");
        var child = new GameObject("Child");
        child.transform.SetParent(parent.transform);
        var timed = new GameObject("Timed").AddComponent<DelayedDestroyController>().gameObject;

        child.AddComponent<DestroySelf>().DestroyParent();
        // DestroyParent takes away the parent and, with it, the child after one step; Unity's
        // overloaded == makes destroyed objects compare equal to null.
        Host.Step();
        Assert.True(parent == null && child == null);

        // The DelayedDestroyController object still exists after 71 steps and is gone by 76.
        Host.Run(71);
        Assert.True(timed != null);
        Host.Run(5);
        Assert.True(timed == null);
    }

    [Fact]
    public void CombineMeshMergesChildrenPerMaterial()
    {
        // Test/Combine is a view file whose children use two materials; after two steps they are
        // merged under one child named Combine.
        GameObject root = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Test/Combine"));
        Host.Run(2);

        Transform combined = root.transform.Find("Combine");
        Assert.Equal(1, root.transform.childCount);
        Mesh wood = combined.Find("Wood").GetComponent<MeshFilter>().mesh;
        // The wood parts make 6 vertices together, the fifth at (6, 0, 0), and the stone parts
        // make 4.
        Assert.Equal(6, wood.vertexCount);
        Assert.Equal(new Vector3(6, 0, 0), wood.vertices[4]);
        Assert.Equal(4, combined.Find("Stone").GetComponent<MeshFilter>().mesh.vertexCount);
    }
}
