// The player's own data: Session (daily panel, names by language, first login, kept in prefs) and the
// user name rules of UserNameValidator.
using App.Data;
using App.Model;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class PlayerDataTests : EngineTest
{
	[Fact]
	public void DailyPanelOpensOncePerNewLoginDay()
	{
		// Day 5 stays openable until SetDailyPanelOpened marks it; a later day, 6, opens again.
		Assert.True(Session.CheckDailyPanelOpenable(5));
		Assert.True(Session.CheckDailyPanelOpenable(5)); // checking alone does not use it up
		Session.SetDailyPanelOpened();
		Assert.False(Session.CheckDailyPanelOpenable(5));
		Assert.True(Session.CheckDailyPanelOpenable(6));
	}

	[Fact]
	public void DailyPanelDayNeverMovesBack()
	{
		// With 120 recorded, the earlier day 119 is not openable, and marking the panel opened
		// leaves 120 rather than moving back.
		Session.LastLoginDayCount = 120;
		Assert.False(Session.CheckDailyPanelOpenable(119));
		Session.SetDailyPanelOpened();
		Assert.Equal(120, Session.LastLoginDayCount);
	}

	[Theory]
	[InlineData(Language.English, "Taro Yamada")]
	[InlineData(Language.Japanese, "Yamada Taro")]
	public void FullNameOrderFollowsLanguage(Language language, string fullName)
	{
		Session.CurrentLanguage = language;
		// UserName takes the given name first, so English gives Taro Yamada and Japanese Yamada
		// Taro.
		Session.UserName = new UserName("Taro", "Yamada");
		Assert.Equal(fullName, Session.FullName);
	}

	[Fact]
	public void LoginMessageMarksFirstLoginUntilCleared()
	{
		// Registering with a login message makes this a first login until the message is cleared.
		Session.Register(new UserName("Taro", "Yamada"), "Welcome");
		Assert.True(Session.IsFirstLogin);
		Session.ClearLoginMessage();
		Assert.False(Session.IsFirstLogin);
	}

	[Fact]
	public void SessionIsKeptInPrefsForNextStart()
	{
		Session.ID = "abc";
		Session.Register(new UserName("Taro", "Yamada"), "Welcome");
		Session.CurrentLanguage = Language.English;
		// After the reset the prefs still hold the session, read back as SessionInternal with its
		// id, name and language.
		Host.Reset();
		var saved = XmlSerializableModel.Deserialize<Session.SessionInternal>(AppPrefs.GetSession());
		Assert.Equal("abc", saved.id);
		Assert.Equal("Yamada", saved.userName.LastName);
		Assert.Equal(Language.English, saved.currentLanguage);
	}

	/// <summary>
	/// The rows fix the limits: a Japanese given name of 6 characters passes and 7 fail, an English
	/// one of 12 passes and 13 fail; English allows a space, Japanese needs full-width letters.
	/// </summary>
	[Theory]
	[InlineData(Language.Japanese, "山田", "太郎太郎太郎", null)]
	[InlineData(Language.Japanese, "", "太郎太郎太郎太", "validation_error_required")] // required is checked first
	[InlineData(Language.Japanese, "山田", "太郎太郎太郎太", "validation_error_char_limit")]
	[InlineData(Language.Japanese, "山田", "太郎★", "validation_error_invalid_char")]
	[InlineData(Language.Japanese, "山田", "Taro", "validation_error_not_zenkaku")]
	[InlineData(Language.English, "Mary Ann", "Yamadayamada", null)]
	[InlineData(Language.English, "Taro", "Yamadayamadaa", "validation_error_char_limit")]
	[InlineData(Language.English, "Taro", "山田", "validation_error_invalid_char")]
	public void UserNameRulesFollowLanguage(Language language, string last, string first, string error)
	{
		Session.CurrentLanguage = language;
		// UserNameValidator is a component, so it is made on a new GameObject.
		var validator = new GameObject("Validator").AddComponent<UserNameValidator>();
		var thrown = Record.Exception(() => validator.Validate(new UserName(first, last)));
		if (error == null)
			Assert.Null(thrown);
		else
		{
			Assert.IsType<ValidationException>(thrown);
			// The message is the localized text of the key, not the key itself.
			Assert.Equal(Localization.Get(error), thrown.Message);
			Assert.NotEqual(error, thrown.Message);
		}
	}
}
