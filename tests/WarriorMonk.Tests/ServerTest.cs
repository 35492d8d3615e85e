// Tests against the web service stand-in, started once in the test process on a free port.
public abstract class ServerTest : HostTest {
	protected static readonly GameServer Server = Start();

	static GameServer Start() {
		GameServer server = new GameServer(0);
		server.Start();
		return server;
	}

	protected ServerTest() {
		WebServiceUtil.UrlBase = Server.UrlBase;
		WeiboStub.UrlBase = Server.UrlBase + "/2";
		WeiboStub.UrlBaseOld = Server.UrlBase;
	}

	// booting reads the server address from the platform settings: point it at the stand-in again
	protected static new Preload Boot() {
		Preload preload = HostTest.Boot();
		WebServiceUtil.UrlBase = Server.UrlBase;
		return preload;
	}
}
