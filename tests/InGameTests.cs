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

    [Fact]
    public void X1()
    {
        GamePlayer l_Player = ToStage(0);
        l_Player.Play(Touch(21, 14, 13, 20, 22, 16));
        Dump("T1 before last", l_Player.Show("InGameUIMgr"));
        l_Player.Play("touch 312 648");
        for (int i = 0; i < 8; i++) { l_Player.Play("wait 1"); Dump("T1 +" + (i+1), l_Player.Show("InGameUIMgr") + "\n" + l_Player.Show("Tiles")); }
        Dump("user", User.CurrentStageIndex + " " + string.Join(",", User.StageClearInfo) + " gold " + User.NumofGold);
    }
}
