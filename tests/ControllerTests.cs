// Controller<T>'s answer checks, through the News scene's controller and message box as the host builds them.
using System;
using System.Reflection;
using App.Controller;
using App.Data;
using App.Model;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class ControllerTests : EngineTest
{
	readonly NewsController controller;

	public ControllerTests()
	{
		// Only "News" is built; any other scene name, such as Title after a fatal answer, builds
		// nothing, which is enough because the test checks only Application.loadedLevelName.
		Host.SceneBuilder = name => { if (name == "News") Scenes.Build(name); };
		Host.LoadScene("News");
		controller = UnityEngine.Object.FindObjectOfType<NewsController>();
	}

	/// <summary>
	/// Maps a kind to an answer: kinds containing "retry" carry NetworkError and Retryable, all
	/// others NotEnoughTicket and Interruption. For example, "api retry" falls to the default and
	/// gives an APIResponse with NetworkError, and "bundle" always carries NotFound, with only its
	/// errorType varying.
	/// </summary>
	static object Answer(string kind)
	{
		var code = kind.Contains("retry") ? ErrorCode.NetworkError : ErrorCode.NotEnoughTicket;
		var handling = kind.Contains("retry") ? ErrorHandleType.Retryable : ErrorHandleType.Interruption;
		switch (kind)
		{
		case "bundle": return new AssetBundleLoader.Result { errorCode = AssetBundleLoader.ErrorCode.NotFound, errorType = handling };
		case "async": return new AsyncResult(code, handling, "");
		case "ok": return new APIResponse();
		case "none": return null;
		default: return new APIResponse { error_code = code, error_type = handling };
		}
	}

	/// <summary>
	/// The same fatal answers that only show their error in ValidateResponse send the player back
	/// to Title in ValidateResponseWhileStartup; a retryable one stays in News in both.
	/// </summary>
	[Theory]
	[InlineData("ValidateResponse", "none", "failed_to_get_data", "Title")]
	[InlineData("ValidateResponse", "api", "error_NotEnoughTicket", "News")]
	[InlineData("ValidateResponse", "ok", null, "News")]
	[InlineData("ValidateResponse", "bundle", "error_NotFound", "News")]
	[InlineData("ValidateResponse", "async", "error_NotEnoughTicket", "News")]
	[InlineData("ValidateResponseWhileStartup", "api", "error_NotEnoughTicket", "Title")] // an interruption at startup is fatal
	[InlineData("ValidateResponseWhileStartup", "api retry", "error_NetworkError", "News")]
	[InlineData("ValidateResponseWhileStartup", "bundle", "error_NotFound", "Title")]
	[InlineData("ValidateResponseWhileStartup", "async", "error_NotEnoughTicket", "Title")]
	public void FailedAnswerShowsItsErrorAndFatalOnesReturnToTitle(string method, string kind, string error, string sceneAfterOk)
	{
		object answer = Answer(kind);
		// A null answer ("none") has no type to choose an overload by, so the APIResponse overload
		// of the check is taken.
		Type type = answer?.GetType() ?? typeof(APIResponse);
		var check = typeof(Controller<NewsController>).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, new[] { type });
		bool passed = (bool)check.Invoke(controller, new[] { answer });
		// A check must pass exactly when no error is expected, and a message box must appear
		// exactly when one is.
		Assert.Equal(error == null, passed);
		var box = Host.Find("MessageBox");
		Assert.Equal(error != null, box != null);
		if (box == null)
			return;
		Assert.Equal(Localization.Get(error), box.GetComponentInChildren<UILabel>().text);
		// Pressing OK and running one frame must close the box and leave the scene named by
		// sceneAfterOk loaded.
		Host.Find("OK").GetComponent<UIButton>().Click();
		Host.Frame();
		Assert.Equal(sceneAfterOk, Application.loadedLevelName);
		Assert.Null(Host.Find("MessageBox"));
	}
}
