/*
 * Drives the town camera with pointer events built the way the input module builds them, then
 * checks the view's position, its field of view and the building page. Town builds a rig that
 * looks straight down on a large ground collider. That collider carries the Pincho handler, which
 * passes drags and pinches to the camera controller. Down, Move and Up keep one event object per
 * pointer id, and Wheel and Tap call the controller directly. Each press first raycasts every
 * tracked pointer again, as an event system does before it dispatches.
 */
using System.Collections.Generic;
using System.Linq;
using mercApp.town;
using prefabs;
using scene;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class J1_TownCameraTests : GameTest {
    private readonly Dictionary<int, PointerEventData> pointers = new Dictionary<int, PointerEventData>();
    private EventSystem events;
    private GameObject ground, building;
    private TownCameraController cam;
    private Pincho pincho;
    private Camera view;
    private BuildingUpgradePage page;

    private static void Place(Transform t, Transform parent, Vector3 position, Vector3 scale) {
        t.SetParent(parent, false);
        t.localPosition = position;
        t.localScale = scale;
    }

    // The scene: the camera 20 above the ground looking down (257 px make a unit at field of view 12), the controller and
    // Pincho on the ground's collider, a building on the ground.
    private void Town() {
        Start();
        cam = game.town.camera;
        // The controller's own object serves as the ground; it stays inactive while it is moved,
        // scaled to 100 by 100 and given a collider and Pincho, and is then switched back on.
        ground = cam.gameObject;
        view = ground.GetComponentInChildren<Camera>();
        var rig = new GameObject("rig").transform;
        Place(rig, game.town.transform, new Vector3(0, 20, 0), Vector3.one);
        rig.localRotation = Quaternion.Euler(90, 0, 0);
        view.transform.SetParent(rig, false);
        ground.SetActive(false);
        Place(ground.transform, game.town.transform, new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
        ground.AddComponent<Collider>();
        (pincho = ground.AddComponent<Pincho>()).PinchAndDragHandler = cam;
        ground.SetActive(true);
        building = new GameObject("barracks") { tag = TownController.BUILDING_TAG };
        // A local scale of 0.02 on a ground scaled 100 makes the building 2 units wide in the
        // world.
        Place(building.transform, ground.transform, Vector3.up, new Vector3(0.02f, 2, 0.02f));
        building.AddComponent<Collider>();
        events = new GameObject("EventSystem").AddComponent<EventSystem>();
        page = EngineHost.Load<BuildingUpgradePage>(false);
    }

    // As the input module: one data object per pointer, every pointer's raycast refreshed before each event, drag
    // events only while the pointer has a drag target.
    private PointerEventData At(PointerEventData e, float x, float y) {
        e.position = new Vector2(x, y);
        var hits = new List<RaycastResult>();
        events.RaycastAll(e, hits);
        // Keeps the first raycast result, or an empty one when nothing is under the point.
        e.pointerCurrentRaycast = hits.FirstOrDefault();
        return e;
    }

    private bool Refresh(int id = -1) {
        pointers.Values.ToList().ForEach(p => At(p, p.position.x, p.position.y));
        // With no id this always returns true; otherwise it returns true only while the pointer
        // keeps a drag target, so a pointer whose drag target was cleared gets no more drag
        // events.
        return id < 0 || pointers[id].pointerDrag != null;
    }

    private PointerEventData Press(float x, float y) {
        Refresh();
        var e = At(new PointerEventData(events), x, y);
        e.pressPosition = e.position;
        e.pointerPressRaycast = e.pointerCurrentRaycast;
        return e;
    }

    private void Down(int id, float x, float y) {
        var e = pointers[id] = Press(x, y);
        e.pointerId = id;
        e.pointerDrag = ground;
        e.dragging = true;
        pincho.OnBeginDrag(e);
    }

    private void Move(int id, float x, float y) {
        if(Refresh(id)) {
            pincho.OnDrag(At(pointers[id], x, y));
        }
    }

    private void Up(int id) {
        if(Refresh(id)) {
            pincho.OnEndDrag(pointers[id]);
        }
    }

    private void Wheel(float delta) {
        var e = Press(960, 540);
        e.scrollDelta = new Vector2(0, delta);
        cam.OnScroll(e);
    }

    /// <summary>
    /// Aims at the building's screen point or at the screen corner; a click flagged as dragging is
    /// expected to open nothing.
    /// </summary>
    private void Tap(bool dragging = false, bool onBuilding = true) {
        var at = onBuilding ? view.WorldToScreenPoint(building.transform.position) : Vector3.zero;
        var e = Press(at.x, at.y);
        e.dragging = dragging;
        cam.OnPointerClick(e);
    }

    private Vector3 Pos => view.transform.localPosition;

    [Fact]
    public void J1_DragWheelPinchAndTapMoveTheCameraAndOpenTheBuilding() {
        Town();
        Down(0, 960, 540);
        Move(0, 1217, 540);
        // At field of view 12, 257 px make one unit, so a drag of 257 px to the right moves the
        // camera 1 unit left.
        Assert.Equal(-1, Pos.x, 2);
        Up(0);
        Wheel(3);
        // The wheel takes its delta off the field of view: 12 - 3 = 9.
        Assert.Equal(9, view.fieldOfView);
        Down(0, 810, 540);
        Down(1, 1110, 540);
        Move(1, 1410, 540);
        // Pointers 300 px apart that spread to 600 scale the view by 300 / 600, so 9 becomes 4.5.
        Assert.Equal(4.5f, view.fieldOfView, 3);
        Up(1);
        var x = Pos.x;
        Move(0, 673, 540);
        // With one pointer left, the pinch turns back into a drag: 137 px left at field of view
        // 4.5, where one unit is 257 × 12 / 4.5 ≈ 685 px, moves the camera 0.2 right.
        Assert.Equal(x + 0.2f, Pos.x, 2);
        Assert.Equal(4.5f, view.fieldOfView, 3);
        Tap(dragging: true);
        Tap(onBuilding: false);
        Assert.False(page.gameObject.activeSelf);
        Tap();
        Assert.True(page.gameObject.activeSelf);
        Assert.Equal("barracks", page.text.text);
    }

    [Theory]
    [InlineData(0, 12, -22, 17.22f)]
    [InlineData(20, 4, -38, 27)]
    [InlineData(-5, 13, -20, 16)]
    public void J1_WheelZoomsWithin4To13AndDragsStopAtTheBoundsOfThatView(float delta, float fov, float minX, float maxY) {
        Town();
        // Deltas of 20 and -5 give 12 - 20 = -8 and 12 + 5 = 17, which are clamped to 4 and 13.
        Wheel(delta);
        Assert.Equal(fov, view.fieldOfView);
        // Twenty full-screen drags push the camera against its bounds, and the bounds lie further
        // out the more the view is zoomed in.
        for(int i = 0; i < 20; i++) {
            Down(0, 0, 1080);
            Move(0, 1920, 0);
            Up(0);
        }
        Assert.Equal(minX, Pos.x, 2);
        Assert.Equal(maxY, Pos.y, 2);
    }

    [Theory]
    [InlineData(300, 600, 0, 6)]
    [InlineData(300, 150, 1, 13)]
    [InlineData(50, 200, 1, 6)]
    public void J1_PinchScalesTheViewByStartOverCurrentDistanceAndTheOtherPointerDragsOn(float from, float to, int lift, float fov) {
        Town();
        Down(0, 960 - from, 540);
        Down(1, 960, 540);
        // 300 → 600 gives 12 × 300 / 600 = 6, and 300 → 150 gives 24, which is clamped to 13.
        Move(1, 960 - from + to, 540);
        Assert.Equal(fov, view.fieldOfView, 3);
        Up(lift);
        var x = Pos.x;
        // The pointer that stays drags on alone: moving it 100 px right moves the camera left and
        // keeps the pinched field of view.
        Move(1 - lift, pointers[1 - lift].position.x + 100, 540);
        Assert.True(Pos.x < x);
        Assert.Equal(fov, view.fieldOfView, 3);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void J1_NothingMovesWhileTheCameraIsLockedOrPanning(bool locked) {
        Town();
        Down(0, 960, 540);
        // A locked camera and a camera that is panning both ignore every input that follows,
        // drags, pinches, the wheel and taps alike, until SetState restores the default.
        var state = new CameraState(Pos, Quaternion.identity, 12, 1, locked);
        if(locked) {
            cam.SetState(state);
        } else {
            cam.PanTo(state);
        }
        Down(1, 1200, 540);
        Move(1, 1500, 540);
        Move(0, 500, 540);
        Wheel(3);
        Tap();
        Down(2, 960, 540);
        Move(2, 1217, 540);
        Assert.Equal(Vector3.zero, Pos);
        Assert.Equal(12, view.fieldOfView);
        Assert.False(page.gameObject.activeSelf);
        cam.SetState(TownCameraController.STATE_DEFAULT);
        Down(3, 960, 540);
        Move(3, 1217, 540);
        Assert.Equal(-1, Pos.x, 2);
    }

    [Fact]
    public void J1_ThePointerLeftAfterAPinchIsEndedWhenThePanningCameraRefusesIt() {
        Town();
        Down(0, 810, 540);
        Down(1, 1110, 540);
        // The pan starts in the middle of a pinch; once one pointer lifts, the remaining one is
        // refused, and after 100 frames a new drag and the zoom work normally.
        cam.PanTo(TownCameraController.STATE_DEFAULT);
        Up(0);
        Frames(100);
        Down(2, 960, 540);
        Move(2, 1217, 540);
        Assert.Equal(-1, Pos.x, 2);
        Assert.Equal(12, view.fieldOfView);
    }
}
