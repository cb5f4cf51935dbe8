// Set-up shared by the tests: the engine stand-in is static, so all test classes share one collection and
// run one at a time, each test from an empty engine, fresh prefs and no session.
using System;
using System.IO;
using UnityEngine;
using App.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("engine")]
public class EngineCollection
{
}

public abstract class EngineTest : IDisposable
{
	protected readonly string Folder = Directory.CreateTempSubdirectory("game-tests").FullName;
	StandIn.StandInServer server;

	protected EngineTest()
	{
		Host.PrefsFolder = Folder;
		Host.SceneBuilder = null;
		Host.Reset();
		Session.Clear();
	}

	/// <summary>
	/// Starts the stand-in server with one registered user whose session the game holds.
	/// </summary>
	protected StandIn.UserRecord Serve()
	{
		server = new StandIn.StandInServer(0);
		server.Start();
		BaseConfig.ApiServer = server.ApiUrl;
		BaseConfig.AssetServer = server.AssetUrl;
		var user = server.State.AddUser("0", "token");
		Session.ID = user.session_id;
		return user;
	}

	public void Dispose()
	{
		Host.Reset();
		server?.Dispose();
		Directory.Delete(Folder, true);
	}
}
