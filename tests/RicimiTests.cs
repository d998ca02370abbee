/*
 * Exercises the Ricimi UI components with xUnit facts. Each fact builds its objects inside a
 * Game.Scene callback, then calls the component's handlers directly and checks state after
 * Host.Run calls with given durations. The checks pin timing: part way through an animation a
 * value must fall in a range between its start and end, and once the summed durations pass the end
 * it must equal the target exactly. All pointer handlers except the right-button cases share one
 * default event, Left.
 */
using Ricimi;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RicimiTests
{
    /// <summary>
    /// A default PointerEventData, whose button field is InputButton.Left; the tooltip fact
    /// contrasts it with an explicit Right event.
    /// </summary>
    private static readonly PointerEventData Left = new PointerEventData();

    [Fact]
    public void CleanButtonFadesOnHoverAndDimsWhilePressed()
    {
        CleanButton button = null;
        Game.Scene(() =>
        {
            var go = new GameObject("Button", typeof(RectTransform));
            button = go.AddComponent<CleanButton>();
            CleanButtonConfig config = go.AddComponent<CleanButtonConfig>();
            config.onHoverAlpha = 0.5f;
            config.onClickAlpha = 0.2f;
        });
        // No CanvasGroup is added during setup, so the fact expects CleanButton to provide one.
        var group = button.GetComponent<CanvasGroup>();

        button.OnPointerEnter(Left);
        Host.Run(0.1f);
        // After 0.1 seconds the fade toward 0.5 must sit strictly between the start alpha of 1 and
        // the hover alpha; the range 0.55–0.95 excludes both.
        Assert.InRange(group.alpha, 0.55f, 0.95f);
        Host.Run(0.15f);
        // After 0.25 seconds in total the fade must have reached the hover alpha exactly.
        Assert.Equal(0.5f, group.alpha);
        button.OnPointerExit(Left);
        Host.Run(0.25f);
        Assert.Equal(1f, group.alpha);
        button.OnPointerDown(Left);
        // No Host.Run comes between press and check, so the click alpha must apply at once, and
        // release must restore 1 at once too.
        Assert.Equal(0.2f, group.alpha);
        button.OnPointerUp(Left);
        Assert.Equal(1f, group.alpha);
    }

    [Fact]
    public void PopupOpenerGrowsACopyUnderTheCanvas()
    {
        PopupOpener opener = null;
        GameObject canvas = null;
        Game.Scene(() =>
        {
            canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            GameObject popup = Host.Prefab("Popup");
            popup.AddComponent<Popup>();
            popup.SetActive(false);
            opener = new GameObject("Opener").AddComponent<PopupOpener>();
            opener.popupPrefab = popup;
        });

        opener.OpenPopup();
        // The copy is searched for under the canvas, so the opener must parent it there, starting
        // at zero scale.
        Popup copy = canvas.GetComponentInChildren<Popup>();
        Assert.Equal(Vector3.zero, copy.transform.localScale);
        Host.Run(0.1f);
        Assert.InRange(copy.transform.localScale.x, 0.1f, 0.99f);
        Host.Run(0.15f);
        // After 0.25 seconds in total the growth must be complete.
        Assert.Equal(Vector3.one, copy.transform.localScale);
    }

    [Fact]
    public void SceneTransitionCoversLoadsAndUncovers()
    {
        SceneTransition transition = null;
        Game.Scene(() =>
        {
            transition = new GameObject("Transitioner").AddComponent<SceneTransition>();
            transition.scene = "Menu";
            transition.color = Color.red;
        });

        transition.PerformTransition();
        // The cover is looked up by the name "Transition" and must carry the configured color.
        GameObject cover = GameObject.Find("Transition");
        Assert.Equal(Color.red, cover.GetComponent<Image>().color);
        Host.Run(0.25f);
        Assert.InRange(cover.GetComponent<CanvasGroup>().alpha, 0.3f, 0.7f);
        // At 0.25 seconds the cover is only partly faded in and the starting scene is still
        // active; by 0.55 seconds "Menu" is loaded while the cover remains.
        Assert.Equal("Test", SceneManager.GetActiveScene().name);
        Host.Run(0.3f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // Unity's bool conversion on a GameObject is false once it is destroyed, so the later
        // Assert.False means the cover is gone after 1.15 seconds.
        Assert.True(cover);
        Host.Run(0.6f);
        Assert.False(cover);
    }

    [Fact]
    public void SpriteSwapperAlternatesStartingWithTheDisabledSprite()
    {
        SpriteSwapper swapper = null;
        Game.Scene(() =>
        {
            swapper = new GameObject("Swapper", typeof(Image)).AddComponent<SpriteSwapper>();
            swapper.enabledSprite = new Sprite { name = "on" };
            swapper.disabledSprite = new Sprite { name = "off" };
        });
        var image = swapper.GetComponent<Image>();

        // The first swap must show the disabled sprite, and the next one must return to the
        // enabled sprite.
        swapper.SwapSprite();
        Assert.Equal("off", image.sprite.name);
        swapper.SwapSprite();
        Assert.Equal("on", image.sprite.name);
    }

    [Fact]
    public void TooltipFadesForTheLeftButtonOnly()
    {
        Tooltip tooltip = null;
        Game.Scene(() =>
        {
            tooltip = new GameObject("Icon").AddComponent<Tooltip>();
            tooltip.tooltip = new GameObject("Tip", typeof(CanvasGroup));
            tooltip.tooltip.GetComponent<CanvasGroup>().alpha = 0;
        });
        var group = tooltip.tooltip.GetComponent<CanvasGroup>();
        // Right-button enter and exit events must leave the tooltip's alpha unchanged.
        var right = new PointerEventData { button = PointerEventData.InputButton.Right };

        tooltip.OnPointerEnter(right);
        Host.Run(0.2f);
        Assert.Equal(0f, group.alpha);
        tooltip.OnPointerEnter(Left);
        Host.Run(0.2f);
        Assert.Equal(1f, group.alpha);
        tooltip.OnPointerExit(right);
        Host.Run(0.2f);
        Assert.Equal(1f, group.alpha);
        tooltip.OnPointerExit(Left);
        Host.Run(0.2f);
        Assert.Equal(0f, group.alpha);
    }

    [Fact]
    public void UrlOpenerOpensItsUrl()
    {
        URLOpener opener = null;
        Game.Scene(() => opener = new GameObject("Link").AddComponent<URLOpener>());
        opener.URL = "https://example.org/roots";

        // Game.Output collects what OpenURL writes, and the fact expects a line naming the
        // configured address.
        Assert.Contains("Open URL: https://example.org/roots", Game.Output(opener.OpenURL));
    }
}
