using System;
using System.Collections.Generic;
using Garlalor.WarriorMonk;
using UnityEngine;
using Xunit;
using static HomeScreenTests;

// The alerts and popups of AlertManager (J82), the loading screen and masks (J11, J12), and the inbox window, on the
// Preload scene after boot.
public class WindowTests : HostTest {
	public override void Dispose() { ZDebug.Dump(GetType().Name); base.Dispose(); }

	static T Popup<T>(string field) where T : Component { return F<T>(MonoSingleton<AlertManager>.Instance, field); }

	static int RaycastMask { get { return MonoSingleton<CameraManager>.Instance.UICamera.GetComponent<tk2dUICamera>().raycastLayerMask; } }

	[Fact]
	public void AlertsShowTheirMessageAndCallTheButtonsCallback() {
		Boot();
		AlertWindow alert = Popup<AlertWindow>("_alertWindow");
		int ok = 0, cancel = 0;
		MonoSingleton<AlertManager>.Instance.AlertOk("hello", "OK", () => ok++);
		Assert.True(alert.gameObject.activeSelf);
		Assert.Equal("hello", Text(alert, "_messageText"));
		Assert.False(Shown(alert, "_cancelButton"));
		Assert.Equal(1 << LayerMask.NameToLayer("Popup"), RaycastMask);
		Click(alert, "_okButton");
		Assert.Equal(1, ok);
		Assert.False(alert.gameObject.activeSelf);
		Assert.Equal(1 << LayerMask.NameToLayer("tkUI"), RaycastMask);

		MonoSingleton<AlertManager>.Instance.AlertOkCancel("sure?", "OK", "No", () => ok++, () => cancel++);
		Assert.Equal("No", Text(alert, "_cancelButtonText"));
		Click(alert, "_cancelButton");
		Assert.Equal(1, ok);
		Assert.Equal(1, cancel);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SingleInputHandsTheTypedTextToOk() {
		Boot();
		AlertWindow alert = Popup<AlertWindow>("_alertWindow");
		string typed = null;
		MonoSingleton<AlertManager>.Instance.AlertSingleInput("name?", 8, "OK", "No", text => typed = text);
		SingleInput input = F<SingleInput>(alert, "_singleInput");
		Assert.True(input.gameObject.activeSelf);
		Assert.False(Shown(alert, "_messageText"));
		Assert.Equal("name?", input.Title.text);
		Assert.Equal(8, input.MaxNumberOfCharacters);
		Scene.Set(input, "_messageString", "monk");
		Click(alert, "_okButton");
		Assert.Equal("monk", typed);
	}

	[Fact]
	public void AchievementBannerSlidesAwayInTimeOrCallsBackOnOk() {
		Boot();
		AchievementBanner banner = Popup<AchievementBanner>("_achievementBanner");
		Scene.Set(banner, "_expandLocalPosition", new Vector3(0f, 5f, 0f));
		int ok = 0;
		MonoSingleton<AlertManager>.Instance.PopupAchievement("well done", 1f, () => ok++);
		Assert.True(banner.gameObject.activeSelf);
		Assert.Equal("well done", Text(banner, "_messageText"));
		Frames(5);
		Assert.Equal(5f, banner.transform.localPosition.y, 3);
		Frames(12);
		Assert.False(banner.gameObject.activeSelf);
		Assert.Equal(0, ok);

		MonoSingleton<AlertManager>.Instance.PopupAchievement("again", 0f, () => ok++);
		Frames(30);
		Assert.True(banner.gameObject.activeSelf);
		Click(banner, "_okButton");
		Assert.Equal(1, ok);
		Assert.False(banner.gameObject.activeSelf);
	}

	[Fact]
	public void DialogueShowsASessionLineByLineThenCallsBack() {
		Boot();
		DialogueWindow dialogue = Popup<DialogueWindow>("_dialogueWindow");
		List<DialogueConfig> lines = MonoSingleton<AlertManager>.Instance.GetDialogues("tutorial");
		bool finished = false;
		MonoSingleton<AlertManager>.Instance.PopupDialogue("tutorial", () => finished = true);
		Assert.True(dialogue.gameObject.activeSelf);
		Assert.Equal(lines[0].Text, Text(dialogue, "_dialogueText"));
		for (int i = 1; i < lines.Count; i++) {
			Click(dialogue, "_okButton");
			Assert.Equal(lines[i].Text, Text(dialogue, "_dialogueText"));
		}
		Assert.False(finished);
		Click(dialogue, "_okButton");
		Assert.True(finished);
		Assert.False(dialogue.gameObject.activeSelf);

		finished = false;
		MonoSingleton<AlertManager>.Instance.PopupDialogue("no such session", () => finished = true);
		Assert.True(finished);
		Assert.False(dialogue.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LoadingIndicatorAnimatesItsDotsUntilHidden() {
		Boot();
		LoadingIndicator loading = Popup<LoadingIndicator>("_loadingIndicator");
		MonoSingleton<AlertManager>.Instance.ShowLoadingIndicator("wait");
		Assert.True(MonoSingleton<AlertManager>.Instance.HasPopup);
		Assert.Equal("wait.", Text(loading, "_text"));
		Frames(5);
		Assert.Equal("wait..", Text(loading, "_text"));
		MonoSingleton<AlertManager>.Instance.HideLoadingIndicator();
		Assert.False(loading.gameObject.activeSelf);
	}

	[Fact]
	public void LoadSceneMasksTheScreenShowsAHintAndLoads() {
		Boot();
		LoadingManager loading = MonoSingleton<LoadingManager>.Instance;
		LoadingManager.LoadScene("InGame");
		Assert.True(Shown(loading, "_mask"));
		Assert.False(Shown(loading, "_window"));
		Frames(9);
		Assert.True(Shown(loading, "_window"));
		Assert.Contains(MonoSingleton<AlertManager>.Instance.GetDialogues("loading"), d => d.Text == Text(loading, "_hintText"));
		Until(() => Host.LoadedScene == "InGame");
		LoadingManager.Hide();
		Assert.False(Shown(loading, "_mask"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void MasksFlashAndCallBackWhenDone() {
		Boot();
		LoadingManager loading = MonoSingleton<LoadingManager>.Instance;
		bool black = false, white = false;
		LoadingManager.DisplayMask(0.5f, 0.5f, () => black = true);
		Frames(5);
		Assert.True(Shown(loading, "_mask"));
		Assert.Equal(Color.black, F<tk2dSprite>(loading, "_mask").color);
		Frames(6);
		Assert.True(black);
		Assert.False(Shown(loading, "_mask"));
		LoadingManager.DisplayWhiteMask(0.2f, 0f, () => white = true);
		Assert.True(Shown(loading, "_whiteMask"));
		Frames(3);
		Assert.True(white);
		Assert.False(Shown(loading, "_whiteMask"));
	}

	[Fact]
	public void InboxButtonOpensTheInboxWhichAsksToLogIn() {
		Boot();
		InboxButton button = Scene.Make<InboxButton>("InboxButton");
		InboxWindow inbox = F<InboxWindow>(button, "_inboxWindow");
		F<InboxEntryView>(inbox, "_entryViewPrefab").gameObject.AddComponent<tk2dSlicedSprite>();
		inbox.gameObject.SetActive(false);
		inbox.transform.parent = null;
		button.gameObject.SetActive(true);
		Frames(1);
		Assert.False(Shown(button, "_messageCountGroup"));
		Click(button, "_button");
		Assert.True(inbox.gameObject.activeSelf);
		Assert.False(MonoSingleton<Preload>.Instance.AllowToPopupQuitDialog);
		Element2D list = F<Element2D>(inbox, "_list");
		Assert.Equal(LocalizedStrings.MESSAGE_NOT_LOGIN, Text(list.ChildElements[0].GetComponent<InboxEntryView>(), "_message"));
		Click(inbox, "_closeButton");
		Assert.False(inbox.gameObject.activeSelf);
		Assert.True(MonoSingleton<Preload>.Instance.AllowToPopupQuitDialog);
		Assert.Empty(Host.Exceptions);
	}
}
