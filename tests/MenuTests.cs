/*
 * Exercises the menu scene, scene 0, through the Play helpers: button clicks that open the store
 * and load the game, the store's tab lists, world-space presses on ReStart and Quit, dragging a
 * card with the Draggable and DropZone handlers, and the blood bar's texture rect. Each test
 * begins with Play.Scene(0), which clears prefs, time scale, the quit flag and the random seed
 * before loading, so no test depends on another's state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuButtonsOpenTheStoreAndLoadTheGame()
    {
        Play.Scene(0);
        Play.Click("storeBtn");
        Assert.NotNull(GameObject.Find("store"));
        Play.Click("PlayGameBtn");
        // The game scene's objects are only looked up after one frame has passed, and the menu's
        // button is expected gone by then.
        Host.Frame();
        Assert.NotNull(GameObject.Find("Hero"));
        Assert.Null(GameObject.Find("storeBtn"));
    }

    [Fact]
    public void StoreTabsShowOneListAndReopenOnTheLastTab()
    {
        Play.Scene(0);
        Play.Click("storeBtn");
        Host.Frame();
        Play.Click("vipBtn");
        Assert.NotNull(GameObject.Find("vipList"));
        Assert.Null(GameObject.Find("buildAircraftList"));
        Play.Click("buildAircraftBtn");
        Assert.Null(GameObject.Find("vipList"));
        Assert.NotNull(GameObject.Find("buildAircraftList"));
        // Selecting vip last, then closing and reopening the store, checks that the store
        // remembers the last tab instead of returning to a default.
        Play.Click("vipBtn");
        Play.Click("CloseBtn");
        Assert.Null(GameObject.Find("store"));
        Play.Click("storeBtn");
        Assert.NotNull(GameObject.Find("vipList"));
    }

    [Fact]
    public void ClickOnQuitQuitsAndOnReStartReloadsTheMenu()
    {
        Play.Scene(0);
        Play.Click("storeBtn");
        // The canvas is captured before the restart so the test can see it destroyed by the
        // reload.
        var canvas = GameObject.Find("Canvas");
        var restart = GameObject.Find("ReStart").transform.position;
        // A drag from a point to that same point is a press and release in place, a click on the
        // world object.
        Play.Drag(restart, restart);
        // Assert.True with == is used because UnityEngine.Object overloads == to report destroyed
        // objects as null, while Assert.Null checks only for a real null reference.
        Assert.True(canvas == null);
        Assert.Null(GameObject.Find("store"));
        Assert.False(Host.Quit);
        var quit = GameObject.Find("Quit").transform.position;
        Play.Drag(quit, quit);
        Assert.True(Host.Quit);
    }

    [Fact]
    public void DraggedCardLeavesAPlaceholderAndLandsInItsRowOrTheZone()
    {
        Play.Scene(0);
        var row = GameObject.Find("cards").transform;
        var card = GameObject.Find("card1");
        var drag = card.GetComponent<Draggable>();
        // The position sets where the card should go: OnDrag must move the card to x 600, and the
        // placeholder should move from index 0 to 1, so card1 ends up between card2 and card3.
        var e = new PointerEventData { pointerDrag = card, position = new Vector2(600, 240) };
        drag.OnBeginDrag(e);
        var placeholder = row.GetChild(0);
        Assert.Equal(150, placeholder.GetComponent<LayoutElement>().preferredHeight);
        Assert.Equal(100, placeholder.GetComponent<LayoutElement>().preferredWidth);
        drag.OnDrag(e);
        Assert.Equal(600, card.transform.position.x);
        Assert.Equal(1, placeholder.GetSiblingIndex());
        drag.OnEndDrag(e);
        // The row is expected to hold only the three cards after one frame, with the placeholder
        // gone.
        Host.Frame();
        Assert.Equal(new[] { "card2", "card1", "card3" }, Enumerable.Range(0, row.childCount).Select(i => row.GetChild(i).name));

        var zone = GameObject.Find("dropZone").GetComponent<DropZone>();
        drag.OnBeginDrag(e);
        // The zone is entered before the drag and the drop, as a pointer would pass over it.
        zone.OnPointerEnter(e);
        drag.OnDrag(e);
        zone.OnDrop(e);
        drag.OnEndDrag(e);
        Host.Frame();
        Assert.Same(zone.transform, card.transform.parent);
        Assert.Equal(1, zone.transform.childCount);
        Assert.Equal(2, row.childCount);
        // Ending the drag must turn raycast blocking back on so the card can be picked up again.
        Assert.True(card.GetComponent<CanvasGroup>().blocksRaycasts);
    }

    [Fact]
    public void BloodImageShowsTheLeftPartOfItsTexture()
    {
        Play.Scene(0);
        Play.Find<Slider>("BloodSlider").value = 0.3f;
        // A slider value of 0.3 should crop the image to the left 30 percent of its texture.
        Assert.Equal(0.3f, Play.Find<BloodImage>("Fill").uvRect.width);
    }
}
