/*
 * Drives the Preload scene's alerts, popups, loading masks, inbox, drag areas and small scene
 * components through the test host, checking what is shown, which callbacks fire and what the
 * input state is after given numbers of frames. Every test boots first, then either calls
 * AlertManager or LoadingManager directly or builds components with Scene helpers that set private
 * fields by name. Mouse input goes in through Host.Mouse, and Frames advances time. The statically
 * imported HomeScreenTests helpers check what is up, shown, clicked or written in a text.
 */
using System;
using System.Collections.Generic;
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using UnityEngine;
using Xunit;
using static HomeScreenTests;

// The alerts and popups of AlertManager, the loading screen and masks, the inbox window, and the UI
// parts screens are built of, on the Preload scene after boot.
public class WindowTests : HostTest {
	static AlertManager Alerts { get { return MonoSingleton<AlertManager>.Instance; } }

	static T Popup<T>(string field) where T : Component { return Field<T>(Alerts, field); }

	static Camera UI { get { return MonoSingleton<CameraManager>.Instance.UICamera; } }

	/// <summary>
	/// the raycast mask tells which layer the UI camera accepts clicks on, so the tests use it to
	/// see whether a modal popup has taken input.
	/// </summary>
	static int RaycastMask { get { return UI.GetComponent<tk2dUICamera>().raycastLayerMask; } }

	[Fact]
	public void AlertsShowAndCallBack() {
		Boot();
		int ok = 0, cancel = 0;
		Alerts.AlertOk("hello", "OK", () => ok++);
		Assert.True(Up(Alert));
		Assert.Equal("hello", Text(Alert, "_messageText"));
		Assert.False(Shown(Alert, "_cancelButton"));
		// while the alert is up only the Popup layer is clickable, and closing it hands clicks
		// back to tkUI.
		Assert.Equal(1 << LayerMask.NameToLayer("Popup"), RaycastMask);
		Click(Alert, "_okButton");
		Assert.Equal(1, ok);
		Assert.False(Up(Alert));
		Assert.Equal(1 << LayerMask.NameToLayer("tkUI"), RaycastMask);

		Alerts.AlertOkCancel("sure?", "OK", "No", () => ok++, () => cancel++);
		Assert.Equal("No", Text(Alert, "_cancelButtonText"));
		Click(Alert, "_cancelButton");
		// ok stays at 1, so the cancel button runs only the cancel callback.
		Assert.Equal(1, ok);
		Assert.Equal(1, cancel);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SingleInputHandsOnTheText() {
		Boot();
		string typed = null;
		Alerts.AlertSingleInput("name?", 8, "OK", "No", text => typed = text);
		SingleInput input = Field<SingleInput>(Alert, "_singleInput");
		Assert.True(Up(input));
		// in single-input mode the message text is hidden, and the title goes to the input
		// instead.
		Assert.False(Shown(Alert, "_messageText"));
		Assert.Equal("name?", input.Title.text);
		Assert.Equal(8, input.MaxNumberOfCharacters);
		// writes the typed text straight into the input's field, so clicking OK passes "monk" to
		// the callback.
		Scene.Set(input, "_messageString", "monk");
		Click(Alert, "_okButton");
		Assert.Equal("monk", typed);
	}

	[Fact]
	public void BannerSlidesAwayOrCallsBack() {
		Boot();
		AchievementBanner banner = Popup<AchievementBanner>("_achievementBanner");
		// moves the expanded position to y 5, so the slide-in can be seen as a change of
		// localPosition.
		Scene.Set(banner, "_expandLocalPosition", new Vector3(0f, 5f, 0f));
		int ok = 0;
		Alerts.PopupAchievement("well done", 1f, () => ok++);
		Assert.True(Up(banner));
		Assert.Equal("well done", Text(banner, "_messageText"));
		Frames(5);
		Assert.Equal(5f, banner.transform.localPosition.y, 3);
		Frames(12);
		// with a duration of 1 the banner leaves on its own within 17 frames, without calling
		// back.
		Assert.False(Up(banner));
		Assert.Equal(0, ok);

		// with a duration of 0 the banner stays up, here for 30 frames, until OK is clicked.
		Alerts.PopupAchievement("again", 0f, () => ok++);
		Frames(30);
		Assert.True(Up(banner));
		Click(banner, "_okButton");
		Assert.Equal(1, ok);
		Assert.False(Up(banner));
	}

	[Fact]
	public void DialogueShowsASessionLineByLine() {
		Boot();
		DialogueWindow dialogue = Popup<DialogueWindow>("_dialogueWindow");
		List<DialogueConfig> lines = Alerts.GetDialogues("tutorial");
		bool finished = false;
		Alerts.PopupDialogue("tutorial", () => finished = true);
		Assert.True(Up(dialogue));
		Assert.Equal(lines[0].Text, Text(dialogue, "_dialogueText"));
		// each OK click moves on to the next line of the session, and only the click after the
		// last line ends it.
		for (int i = 1; i < lines.Count; i++) {
			Click(dialogue, "_okButton");
			Assert.Equal(lines[i].Text, Text(dialogue, "_dialogueText"));
		}
		Assert.False(finished);
		Click(dialogue, "_okButton");
		Assert.True(finished);
		Assert.False(Up(dialogue));

		finished = false;
		// an unknown session calls back at once and opens no window.
		Alerts.PopupDialogue("no such session", () => finished = true);
		Assert.True(finished);
		Assert.False(Up(dialogue));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LoadingIndicatorAnimatesItsDots() {
		Boot();
		LoadingIndicator loading = Popup<LoadingIndicator>("_loadingIndicator");
		Alerts.ShowLoadingIndicator("wait");
		Assert.True(Alerts.HasPopup);
		// one dot is added at show time and another by the fifth frame.
		Assert.Equal("wait.", Text(loading, "_text"));
		Frames(5);
		Assert.Equal("wait..", Text(loading, "_text"));
		Alerts.HideLoadingIndicator();
		Assert.False(Up(loading));
	}

	[Fact]
	public void LoadSceneMasksShowsAHintAndLoads() {
		Boot();
		LoadingManager loading = MonoSingleton<LoadingManager>.Instance;
		LoadingManager.LoadScene("InGame");
		// the mask covers the screen at once, and the window with a hint comes only after some
		// frames.
		Assert.True(Shown(loading, "_mask"));
		Assert.False(Shown(loading, "_window"));
		Frames(9);
		Assert.True(Shown(loading, "_window"));
		// the hint is one of the lines of the "loading" dialogue session.
		Assert.Contains(Alerts.GetDialogues("loading"), d => d.Text == Text(loading, "_hintText"));
		Until(() => Host.LoadedScene == "InGame");
		LoadingManager.Hide();
		Assert.False(Shown(loading, "_mask"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void MasksFlashAndCallBack() {
		Boot();
		LoadingManager loading = MonoSingleton<LoadingManager>.Instance;
		bool black = false, white = false;
		LoadingManager.DisplayMask(0.5f, 0.5f, () => black = true);
		Frames(5);
		Assert.True(Shown(loading, "_mask"));
		// the first mask is black, with fade times of 0.5 and 0.5, and it calls back and hides
		// within 11 frames.
		Assert.Equal(Color.black, Field<tk2dSprite>(loading, "_mask").color);
		Frames(6);
		Assert.True(black);
		Assert.False(Shown(loading, "_mask"));
		// the white mask with a zero second time calls back and hides within 3 frames.
		LoadingManager.DisplayWhiteMask(0.2f, 0f, () => white = true);
		Assert.True(Shown(loading, "_whiteMask"));
		Frames(3);
		Assert.True(white);
		Assert.False(Shown(loading, "_whiteMask"));
	}

	[Fact]
	public void InboxButtonOpensTheInbox() {
		Boot();
		InboxButton button = Scene.Make<InboxButton>("InboxButton");
		InboxWindow inbox = Field<InboxWindow>(button, "_inboxWindow");
		// takes the inbox window out from under the button and deactivates it before the button is
		// activated.
		inbox.gameObject.SetActive(false);
		inbox.transform.parent = null;
		button.gameObject.SetActive(true);
		Frames(1);
		Assert.False(Shown(button, "_messageCountGroup"));
		Click(button, "_button");
		Assert.True(Up(inbox));
		// while the inbox is open the quit dialog is blocked, and closing the inbox allows it
		// again.
		Assert.False(MonoSingleton<Preload>.Instance.AllowToPopupQuitDialog);
		Element2D list = Field<Element2D>(inbox, "_list");
		// with no login, the inbox list holds one entry with the not-logged-in message.
		Assert.Equal(LocalizedStrings.MESSAGE_NOT_LOGIN, Text(list.ChildElements[0].GetComponent<InboxEntryView>(), "_message"));
		Click(inbox, "_closeButton");
		Assert.False(Up(inbox));
		Assert.True(MonoSingleton<Preload>.Instance.AllowToPopupQuitDialog);
		Assert.Empty(Host.Exceptions);
	}

	// a press at the screen centre, a move by dx pixels over the next frame, a release on the frame after
	static void Drag(float dx) {
		Host.Mouse(new Vector3(480f, 320f, 0f), true);
		Frames(1);
		Host.Mouse(new Vector3(480f + dx, 320f, 0f));
		Frames(1);
		Host.Mouse(new Vector3(480f + dx, 320f, 0f), false);
		Frames(1);
	}

	/// <summary>
	/// turns a pixel distance from the screen centre into world units on the UI camera, for
	/// comparing drag moves.
	/// </summary>
	static float Units(float dx) {
		return UI.ScreenToWorldPoint(new Vector3(480f + dx, 0f, 0f)).x - UI.ScreenToWorldPoint(new Vector3(480f, 0f, 0f)).x;
	}

	// a horizontal drag area on the UI camera, bounds half wide around it, still inactive
	static T Area<T>(float half) where T : DraggableArea {
		Boot();
		// the static input switch must be on, or the areas ignore the mouse.
		DraggableArea.InputEnabled = true;
		T area = Scene.Make<T>(typeof(T).Name);
		area.OrthographicCamera = UI;
		Scene.Set(area, "_isHorizontalMode", true);
		area.BoundsMin = new Vector2(-half, -half);
		area.BoundsMax = new Vector2(half, half);
		return area;
	}

	[Fact]
	public void DraggingScrollsFlingsAndReportsMargins() {
		DraggableElement drag = Area<DraggableElement>(5f);
		// the element is 14 units wide against bounds of -5..5, so it can scroll left by 9.
		drag.CurrentElement.Max = new Vector2(14f, 1f);
		float over = -1f;
		drag.OnDragOverLeftMargin = d => over = d;
		drag.gameObject.SetActive(true);
		Transform element = drag.CurrentElement.transform;
		// the element starts with its left edge at BoundsMin.x.
		Assert.Equal(-5f, element.position.x);
		Host.Mouse(new Vector3(480f, 320f, 0f), true);
		Frames(1);
		Host.Mouse(new Vector3(580f, 320f, 0f));
		Frames(1);
		Assert.Equal(-5f + Units(100f), element.position.x, 3);
		// tk2d UI input is switched off while a drag is held, and on again after release.
		Assert.False(tk2dUIManager.Instance.InputEnabled);
		Host.Mouse(new Vector3(580f, 320f, 0f), false);
		Frames(1);
		Assert.True(tk2dUIManager.Instance.InputEnabled);
		// dragging right past the left bound reports the overshoot, which is the whole 100 pixel
		// move in world units.
		Assert.Equal(Units(100f), over, 3);
		Frames(6);
		// after release the element springs back to the left bound.
		Assert.Equal(-5f, element.position.x, 3);
		Assert.False(drag.IsOverRightMargin());
		Drag(-500f);
		Frames(6);
		Assert.True(drag.IsOverRightMargin());
		// a 500 pixel drag to the left stops at the right margin, so 5 - 14 = -9.
		Assert.Equal(-9f, element.position.x, 3);
	}

	[Fact]
	public void SwipingMovesOnePage() {
		SwipeControl swipe = Area<SwipeControl>(50f);
		Scene.Set(swipe, "_anchorDistance", 10f);
		for (int i = 0; i < 3; i++) {
			new GameObject("Page").transform.parent = swipe.transform;
		}
		int page = -1;
		swipe.OnAnchorChange += p => page = p;
		swipe.gameObject.SetActive(true);
		// pages are laid out at anchor distance steps, so child 2 sits at 2 * 10 = 20.
		Assert.Equal(20f, swipe.transform.GetChild(2).position.x);
		Drag(-100f);
		Assert.Equal(1, page);
		Frames(5);
		// a 100 pixel swipe to the left moves one page, so the container settles at -1 * 10.
		Assert.Equal(-10f, swipe.transform.position.x, 3);
	}

	[Fact]
	public void Tk2dBoundsAndUiTimeWhilePaused() {
		Boot();
		GameObject art = new GameObject("Art");
		tk2dSpriteCollectionData collection = art.AddComponent<tk2dSpriteCollectionData>();
		collection.spriteDefinitions = new[] {
			new tk2dSpriteDefinition { name = "a", boundsData = new[] { Vector3.zero, new Vector3(2f, 2f, 0f) } },
			new tk2dSpriteDefinition { name = "b", boundsData = new[] { Vector3.one, new Vector3(2f, 4f, 0f) } } };
		tk2dStaticSpriteBatcher batcher = art.AddComponent<tk2dStaticSpriteBatcher>();
		batcher.batchedSprites = new[] {
			new tk2dBatchedSprite { spriteCollection = collection },
			new tk2dBatchedSprite { spriteCollection = collection, position = new Vector3(4f, 1f, 0f), localScale = Vector3.one * 2f } };
		// sprite "a" spans -1..1; the second copy, at (4, 1) with scale 2, spans 2..6 by -1..3;
		// their union is -1..6 by -1..3, with centre (2.5, 1) and size (7, 4).
		Assert.Equal(new Bounds(new Vector3(2.5f, 1f, 0f), new Vector3(7f, 4f, 0f)), batcher.GetBounds());

		GameObject go = new GameObject("Animated");
		go.SetActive(false);
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.SetSprite(collection, 1);
		// sprite "b" has centre (1, 1) and size (2, 4), so it spans 0..2 by -1..3.
		Assert.Equal(new Vector2(0f, -1f), sprite.GetMin());
		Assert.Equal(new Vector2(2f, 3f), sprite.GetMax());
		tk2dSpriteAnimation library = art.AddComponent<tk2dSpriteAnimation>();
		library.clips = new[] { new tk2dSpriteAnimationClip { name = "blink", fps = 10f, frames = new[] {
			new tk2dSpriteAnimationFrame { spriteCollection = collection }, new tk2dSpriteAnimationFrame { spriteCollection = collection, spriteId = 1 } } } };
		tk2dUISpriteAnimator animator = go.AddComponent<tk2dUISpriteAnimator>();
		Scene.Set(animator, "_library", library);
		go.SetActive(true);
		tk2dUIManager.Instance.enabled = true;
		animator.Play("blink");
		// game time is stopped, so the animation can only move forward on UI time.
		Time.timeScale = 0f;
		Frames(2, 0.06f);
		// two 0.06 second frames make 0.12 seconds, past the 0.1 second frame length of a 10 fps
		// clip, so the second frame with sprite id 1 is showing.
		Assert.Equal(1, sprite.spriteId);
		Assert.Equal(0.06f, tk2dUITime.deltaTime, 4);
	}

	[Fact]
	public void SmallSceneComponentsWork() {
		Boot();
		SelfSpinning spin = Scene.Blank<SelfSpinning>("Spin");
		NoRuntimeRenderer hidden = Scene.Make<NoRuntimeRenderer>("Hidden");
		hidden.gameObject.AddComponent<MeshRenderer>();
		hidden.gameObject.SetActive(true);
		Scene.Blank<DontDestroyOnLoad>("Kept");
		Window window = Scene.Blank<Window>("Window");
		window.AlignCornersToScreen();
		float halfWidth = CameraUtil.GetCameraHalfWidth(UI);
		Assert.Equal(-halfWidth, window.LeftTopCorner.transform.localPosition.x);
		Assert.Equal(halfWidth, window.RightBottomCorner.transform.localPosition.x);
		LocalizedTextMesh text = Scene.Make<LocalizedTextMesh>("Text");
		Scene.Set(text, "_stringId", "OK");
		// Activator with nonPublic true makes the Material through its non-public parameterless
		// constructor.
		text.renderer.material = (Material)Activator.CreateInstance(typeof(Material), true);
		text.gameObject.SetActive(true);
		Frames(1, 0.25f);
		// one 0.25 second frame turns the spinner to 25 degrees about y.
		Assert.Equal(25f, spin.transform.eulerAngles.y, 3);
		// the renderer added to the NoRuntimeRenderer object is disabled by the first frame.
		Assert.False(hidden.renderer.enabled);
		Assert.Equal(LocalizedStrings.OK, text.GetComponent<TextMesh>().text);
		Application.LoadLevel("Elsewhere");
		Frames(1);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(DontDestroyOnLoad)));
		// Unity's overloaded equality makes a destroyed object compare equal to null, so this
		// checks that the level load destroyed the spinner.
		Assert.True(spin == null);
		Assert.Empty(Host.Exceptions);
	}
}
