public class LeagueDebugScratch
{
	[Xunit.Fact]
	public void Dbg()
	{
		ServerStub server = ServerStub.Start();
		try
		{
			Play.Boot();
			string t = Play.Register("tester");
			t += Play.Do("show", "UIMessageBox/OK Press", "UIMessageBox/OK Press", "wait 1", "show");
			SaveData.SetLeagueUnlocked("SilverLeague", true);
			SaveData.SetNoticeNew("SilverLeague", true);
			t += Play.Do("Panel_Main_Village/League Press", "show");
			System.IO.File.WriteAllText("/tmp/league/dbg.txt", t);
		}
		finally { server.Stop(); }
	}
}
