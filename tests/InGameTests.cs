using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using Host;
using Xunit;

public class InGameTests
{
    static UserInfo User { get { return UserInfoManager.GetInstance().GetUserInfo(); } }

    // Opens stage p_Index from the menu; with p_Own, the downloaded stage data holds only that stage.
    static GamePlayer ToStage(int p_Index, sStageInfo? p_Own = null, int p_Gold = 0)
    {
        GamePlayer l_Player = Game.Launch();
        l_Player.Play("wait 6");
        if (p_Own != null) WriteStageBundle(p_Own.Value);
        User.CurrentStageIndex = p_Index;
        UserInfoManager.GetInstance().IncreaseNumOfGold(p_Gold);
        l_Player.Play("tap Btn_Start\nwait 3\ntap Btn_TodayBonusClose\nwait 1\ntap MissionBtn_" + p_Index + "\nwait 4");
        return l_Player;
    }

    static void WriteStageBundle(sStageInfo p_Stage)
    {
        string l_Path = XMLManager.PathForExternalFile(AssetBundleManager.GetInstance().GetABDirectory() + "stagedata.bundle");
        Directory.CreateDirectory(Path.GetDirectoryName(l_Path));
        using ZipArchive l_Zip = ZipFile.Open(l_Path, ZipArchiveMode.Create);
        using Stream l_Entry = l_Zip.CreateEntry("StageData.xml").Open();
        new XmlSerializer(typeof(StageFileLoader.StageDataArray)).Serialize(l_Entry, new StageFileLoader.StageDataArray { StageDatas = new[] { p_Stage } });
    }

    // An ordinary stage of nature 1 only (goal: a nature 3) on the tiles below p_Open.
    static sStageInfo OwnStage(int p_Open)
    {
        sStageInfo l_Stage = new sStageInfo { goalObj = new[] { 3, 0, 0, 0 }, goalObjNum = new[] { 1, 0, 0, 0 }, probAppear = new float[] { 1, 0, 0, 0 },
            probObjAppear = new float[32], deactivatedTileInfo = new int[36], defaultObjType = new int[36], distrupterType = new int[36], distrupterLv = new int[36],
            devTileType = new int[36], devTileLv = new int[36], fieldRabbitInfo = new int[36], sideRabbitInfo = new int[12], probDistrupterAction = new float[] { 1, 0, 0 }, standardClearTurn = 100 };
        l_Stage.probObjAppear[0] = 1;
        for (int i = p_Open; i < 36; i++) l_Stage.deactivatedTileInfo[i] = 1;
        return l_Stage;
    }

    // Touches tile i (i = row + 6 * column) and waits p_Wait seconds after each.
    static string Touch(params int[] p_Tiles)
    {
        string l_Commands = "";
        foreach (int i in p_Tiles) l_Commands += "touch " + (120 + 96 * (i / 6)) + " " + (360 + 96 * (i % 6)) + "\nwait 1\n";
        return l_Commands.TrimEnd();
    }

    static void Dump(string p_Tag, string p_Text) { File.AppendAllText("/tmp/igt/log.txt", "##### " + p_Tag + "\n" + p_Text + "\n"); }

    static void Step(GamePlayer p, string tag, string cmds) { p.Play(cmds); Dump(tag, p.Show("InGameUIMgr") + "\n" + p.Show("InGamePlay")); }

    [Fact]
    public void X7()
    {
        GamePlayer p = ToStage(6);
        Step(p, "T7 start", "");
        Step(p, "T7 9", Touch(9));
        Step(p, "T7 26", Touch(26));
        p.Play("press Btn_ShowTile");
        Dump("alpha", UnityEngine.GameObject.Find("Tile_26").GetComponent<UnityEngine.SpriteRenderer>().color.a + " " + UnityEngine.GameObject.Find("Tile_20").GetComponent<UnityEngine.SpriteRenderer>().color.a);
        p.Play("release Btn_ShowTile");
        Dump("alpha", UnityEngine.GameObject.Find("Tile_26").GetComponent<UnityEngine.SpriteRenderer>().color.a + "");
    }
    [Fact]
    public void X8()
    {
        GamePlayer p = ToStage(7);
        Step(p, "T8 start", "");
        Step(p, "T8 20", Touch(20));
        Step(p, "T8 15", Touch(15));
    }
    [Fact]
    public void X9()
    {
        GamePlayer p = ToStage(8);
        Step(p, "T9 start", "");
        Step(p, "T9 8", Touch(8));
        Step(p, "T9 27", Touch(27));
    }
    [Fact]
    public void X10()
    {
        GamePlayer p = ToStage(9);
        Step(p, "T10 start", "");
        Step(p, "T10 16 15 28", Touch(16, 15, 28));
        Step(p, "T10 27", Touch(27));
        Step(p, "T10 19", Touch(19));
    }
}
