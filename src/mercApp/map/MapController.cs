/*
 * Drives the world map. Model change events from Group, Map and User recolor regions, refresh
 * outpost icons and re-tint sectors. Update moves transport icons along paths about once per
 * second and keeps the screen-space region marker pinned to a world point. Touches arrive through
 * ProcessTouch, which picks an action from the touched object's tag and from which detail view is
 * open. The nested view states (default, iteration, group war, intro) toggle those detail views on
 * enter and leave through the private Show/Hide methods, which keep the _iterationRegionShown and
 * _groupWarRegionShown flags in step.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using mercApp.core;
using mercApp.core.unitystuff;
using mercApp.models;
using mercApp.models.profiles;
using mercApp.scene;
using mercApp.scene.ui;
using mercApp.tutorial;
using prefabs;
using scene;
using scene.transitions;
using scene.ui;

namespace mercApp.map {
public class MapController: AView {

    /// <summary>
    /// Writes the slider value, truncated to int, into the user's iteration and then calls
    /// User.MaybeFire, so listeners such as UpdateRegions react as if the iteration had changed.
    /// </summary>
    public void DBG_SetUserIteration(Slider slider) {
        Models.user.iteration = (int)slider.value;
        User.MaybeFire();
    }

    public HappeningRegionController happeningRegion;
    public GroupWarRegionController groupWarRegion;
    public ChallengeRegionController challengeRegion;
    public UserRegionController userRegion;

    public MapCameraController camera;
    public RegionDetails regionMarker;

    public SectorDetails sectorDetails;

    /// <summary>
    /// All map regions. Each regionID is compared with the user's iteration to choose its display
    /// mode.
    /// </summary>
    public RegionController[] regions;

    public GameObject transportContainer;
    public TransportIcon[] transportIcons;
    public vTween[] transportPaths;
    public GameObject[] transportPathDisplay;

    /// <summary>
    /// Lookup tables built in DoInit from the serialized arrays. Icons are keyed by GameObject
    /// name; paths and path displays by their GameObject name parsed as an integer outpost ID.
    /// </summary>
    private Dictionary<string, TransportIcon> _transportIcons;
    private Dictionary<int, vTween> _transportPaths;
    private Dictionary<int, GameObject> _transportPathDisplays;

    /// <summary>
    /// The subset of regions that are outposts, cached once so the per-change icon refresh skips
    /// the type test.
    /// </summary>
    private OutpostRegionController[] _outpostRegions;

    /// <summary>
    /// Region whose regionID equals the current iteration. It stays null when no region matches.
    /// </summary>
    private RegionController _iterationRegion;
    /// <summary>
    /// Starts at -1 so the first UpdateRegions call always runs, whatever the iteration is.
    /// </summary>
    private int _prevIteration = -1;

    /// <summary>
    /// The marker is shown in screen space, but its anchor is a world position. Update reprojects
    /// it every frame while this flag is set.
    /// </summary>
    private bool _regionMarkerShown;
    private Vector3 _regionMarkerPosition;
    private bool _iterationRegionShown;
    private bool _groupWarRegionShown;

    /// <summary>
    /// Int32.Parse throws FormatException if any path or path-display GameObject name is not an
    /// integer, and ToDictionary throws on duplicate names.
    /// </summary>
    protected override void DoInit() {
        _transportIcons = transportIcons.ToDictionary(v => v.name);
        _transportPaths = transportPaths.ToDictionary(v => Int32.Parse(v.name));
        _transportPathDisplays = transportPathDisplay.ToDictionary(v => Int32.Parse(v.name));

        _outpostRegions = regions.OfType<OutpostRegionController>().ToArray();

        camera.SetState(MapCameraController.STATE_DEFAULT);
    }

    /// <summary>
    /// Subscribes while enabled and unsubscribes in OnDisable, so a disabled map gets no model
    /// events and leaves no handlers behind.
    /// </summary>
    void OnEnable() {
        Group.Changed += OnGroupChanged;
        Map.Changed += OnMapChanged;
        User.Changed += OnUserChanged;
    }

    void OnDisable() {
        Group.Changed -= OnGroupChanged;
        Map.Changed -= OnMapChanged;
        User.Changed -= OnUserChanged;
    }

    void OnUserChanged() {
        UpdateRegions();
    }

    /// <summary>
    /// Refreshes robbery timers and outpost states, and re-tints the open iteration sectors, since
    /// a map change can alter who owns them.
    /// </summary>
    void OnMapChanged() {
        AdjustOutpostIcons();

        if(_iterationRegionShown) {
            // Update ownership
            _iterationRegion.UpdateSectors();
        }
    }

    /// <summary>
    /// Closes the group war sector view when the user has no group or no war is running. Otherwise
    /// it re-tints the group war sectors, but only if that view is open.
    /// </summary>
    void OnGroupChanged() {
        if(!Models.user.hasGroup || Models.group.groupWar == null) {
            // left clan
            HideGroupWarRegionDetails();
            return;
        }

        // Update colors
        if(_groupWarRegionShown) {
            // Update ownership
            groupWarRegion.UpdateSectors();
        }
    }

    /// <summary>
    /// For each outpost region, RobberyIcon.Init hides the icon when the sector is null and starts
    /// its countdown otherwise. The region state becomes the ware type only when a transport
    /// exists; otherwise the state is left as it was.
    /// </summary>
    private void AdjustOutpostIcons() {
        foreach(var region in _outpostRegions) {
            Map.OutpostSector sector = Models.map.OutpostSectorOrDefault(region.regionID);
            region.robberyIcon.Init(sector);

            var t = Models.map.TransportOrDefault(region.regionID);
            if(t != null) {
                region.SetState(t.wareType);
            }
        }
    }

    /// <summary>
    /// Positions one icon per transport along the path for its outpost. The icon is chosen by ware
    /// type and the path by outpost ID. A missing key in either table throws KeyNotFoundException.
    /// </summary>
    void PlaceTransports() {
        foreach(var transport in Models.map.transports.Values) {
            var path = _transportPaths[transport.outpostID];
            var display = _transportPathDisplays[transport.outpostID];
            // The dotted path display is shown only while the transport is moving or blocked.
            display.SetActive(transport.IsMoving() || transport.IsBlocked());

            // Blocked takes priority over returning when choosing the sprite.
            var icon = _transportIcons[transport.wareType];
            if(transport.IsBlocked()) {
                icon.SetBlocked();
            } else if(transport.IsReturn()) {
                icon.SetReturning();
            } else {
                icon.SetTransporting();
            }

            // Unloading, show at end of path.
            if(transport.dtEnd == null) {
                // With no end time, the icon is visible only while unloading, and it is then
                // placed at the path end (position 1).
                icon.SetActive(transport.IsUnloading());
                if(transport.IsUnloading()) {
                    path.PutOnPath(icon.gameObject, 1);
                }
                continue;
            }

            // Transporting, show at relative percentage to end of path based on time.
            float t;
            // When blocked, t is the fraction of the trip completed at the moment of blocking.
            // Example: start 0 s, end 100 s, blocked at 40 s gives t = 0.4.
            if(transport.dtBlocked.HasValue) {
                t = (float)((transport.dtBlocked.Value - transport.dtStart.Value).TotalSeconds / (transport.dtEnd.Value - transport.dtStart.Value).TotalSeconds);
            } else {
                // Otherwise t is the fraction of the trip still remaining at server time. Example:
                // start 0 s, end 100 s, now 25 s gives t = 0.75.
                t = (float)((transport.dtEnd.Value - App.ServerNow).TotalSeconds / (transport.dtEnd.Value - transport.dtStart.Value).TotalSeconds);
            }

            // The icon is hidden when t is at or beyond either end, including the case of an
            // already-passed dtEnd, where t is negative.
            icon.SetActive(t > 0 && t < 1);

            // Only process if the icon is visible
            if(t <= 0 || t >= 1) {
                continue;
            }

            // Normal or return, none blocked
            if((!transport.IsReturn() && !transport.dtBlocked.HasValue)
               || (transport.IsReturn() && transport.dtBlocked.HasValue)) {
                // This flip converts both formulas into a path position that runs from 0 to 1
                // outbound and from 1 to 0 on return. Outbound unblocked, t = 0.75 remaining
                // becomes 0.25. Return blocked at 0.4 completed becomes 0.6. Return unblocked at
                // 0.75 remaining and outbound blocked at 0.4 completed already are the position
                // and stay as they are.
                t = 1.0f - t;
            }
            path.PutOnPath(icon.gameObject, t);
        }
    }

    private float _lastTransportUpdate;
    /// <summary>
    /// _lastTransportUpdate starts at 0, so the first transport placement happens once Time.time
    /// passes 1 second.
    /// </summary>
    void Update() {
        if(_regionMarkerShown) {
            regionMarker.transform.position = Camera.main.WorldToScreenPoint(_regionMarkerPosition);
        }

        // Transports are repositioned at most about once per second rather than every frame, since
        // their progress comes from timestamps.
        if(Time.time - _lastTransportUpdate > 1) {
            PlaceTransports();
            _lastTransportUpdate = Time.time;
        }
    }

    /// <summary>
    /// Recolors every region from the user's iteration. Lower IDs are conquered, the equal ID is
    /// current, and higher IDs are default. Outposts get their own modes.
    /// </summary>
    void UpdateRegions() {
        var iteration = Models.user.iteration;
        // Repeated change events with the same iteration do nothing, which also keeps
        // _iterationRegion unchanged.
        if(_prevIteration == iteration) {
            // no change
            return;
        }

        // Reset before the loop, so it stays null if no region's ID matches the iteration.
        _iterationRegion = null;

        foreach(var region in regions) {
            var outpostRegion = region as OutpostRegionController;
            if(region.regionID == iteration) {
                region.SetDisplayMode(RegionDisplayMode.CURRENT);
                region.SetState("active");
                _iterationRegion = region;
            } else if(region.regionID < iteration) {
                if(outpostRegion == null) {
                    region.SetDisplayMode(RegionDisplayMode.CONQUERED);
                    region.SetState("none");
                } else {
                    region.SetDisplayMode(RegionDisplayMode.CONQUERED_OUTPOST);
                    Map.Transport transport = Models.map.TransportOrDefault(region.regionID);
                    // A conquered outpost without a transport falls back to the "money" state, the
                    // same one unconquered outposts use.
                    region.SetState(transport == null ? "money" : transport.wareType);
                }
            } else {
                if(outpostRegion == null) {
                    region.SetDisplayMode(RegionDisplayMode.DEFAULT);
                    region.SetState("none");
                } else {
                    region.SetDisplayMode(RegionDisplayMode.OUTPOST);
                    region.SetState("money");
                }
            }
        }

        _prevIteration = iteration;

        // The challenge region becomes active from iteration 25 onward. With iteration 24 it is
        // still "none" with the default color.
        challengeRegion.SetState(iteration > 24 ? "active" : "none");
        challengeRegion.region.SetColor(
            iteration > 24 ? MapColors.challengeActive : MapColors.challengeDefault);

        // Passes GameController a new DefaultState together with the IterationState and
        // DefaultState types, after the regions have been recolored.
        GameController.instance.UpdateView(new DefaultState(),
                       typeof(IterationState), typeof(DefaultState));
    }

    /// <summary>
    /// Sets the marker text and anchors it to the region's state icon, then shows it. Update keeps
    /// the screen position following the camera.
    /// </summary>
    private void SelectRegion(ARegionController region) {
        regionMarker.SetRegion(region);
        _regionMarkerPosition = region.stateIcon.transform.position;
        ShowRegionMarker();
    }

    private void ShowRegionMarker() {
        regionMarker.SetActive(true);
        _regionMarkerShown = true;
    }

    private void HideRegionMarker() {
        regionMarker.SetActive(false);
        _regionMarkerShown = false;
    }

    // Called via unity event
    public void ProcessTouch(GameObject go) {
        // While a sector view is open, only taps on that view's sectors are handled, and any other
        // tap pans back to DefaultState. Only when neither view is open does routing go by tag.
        var iteration = Models.user.iteration;
        if(_iterationRegionShown) {
            if(go.CompareTag("sector")) {
                ShowSectorDetails(go);
            } else {
                Transitions.PanReplace(new DefaultState());
            }
            return;
        }

        if(_groupWarRegionShown) {
            if(go.CompareTag("groupWarSector")) {
                ShowGroupWarSectorDetails(go);
            } else {
                Transitions.PanReplace(new DefaultState());
            }
            return;
        }

        // Tags with no case here are ignored.
        switch(go.tag) {
        case "transportIcon":
            go.GetComponent<TransportIcon>().OnClick();
            break;

        case "happeningRegion":
            SelectRegion(happeningRegion);
            happeningRegion.HandleClick();
            break;

        case "challengeRegion":
            SelectRegion(challengeRegion);
            // The marker is shown for the challenge region at any iteration, but its click is only
            // handled from iteration 25.
            if(iteration > 24) {
                challengeRegion.HandleClick();
            }
            break;

        case "groupWarRegion":
            OpenGroupWarRegion();

            break;

        case "userRegion":
            SelectRegion(userRegion);
            GameController.instance.ToggleMap();
            break;

        case "region":
            // The "region" collider is a child object, so the RegionController is fetched from its
            // parent transform.
            var region = go.transform.parent.GetComponent<RegionController>();
            SelectRegion(region);

            var outpostRegion = region as OutpostRegionController;
            if(region == _iterationRegion) {
                Transitions.PanReplace(new IterationState(region));
            } else if(outpostRegion != null && outpostRegion.regionID < iteration) {
                Map.Transport transport = Models.map.TransportOrDefault(outpostRegion.regionID);
                Map.OutpostSector outpostSector = Models.map.OutpostSectorOrDefault(outpostRegion.regionID);
                if(outpostSector != null) {
                    // Pending transport or owned? Show details.
                    Window.Show<OutpostDetailsPage>(p => p.SetData(outpostSector));
                } else if(transport != null) {
                    Fullscreen.Show<OutpostsPageController>(p => p.SetType(transport.wareType));
                } else {
                    // Take us to an open type.
                    Fullscreen.Show<OutpostsPageController>(p =>
                                                            p.SetType(Models.map.GetFirstUnassignedOutpostType()));
                }
            } else if(outpostRegion != null) {
                // An outpost not yet reached only gets an informational dialog with its region
                // name in bold and color. A plain region that is neither current nor an outpost
                // gets only the marker.
                Dialog.Ok(
                    Models.i18n.Get("map.outpost.title"),
                    Models.i18n.Get("map.outpost.text2",
                                    "regionName",
                                    Models.map.GetRegionName(outpostRegion.regionID).Bold().Color(
                                        "#01ADEF")));
            }
            break;
        }
    }

    /// <summary>
    /// The marker and the tutorial step queue run whether or not the user has a group. Only group
    /// members go on to the war view or the registration window.
    /// </summary>
    public void OpenGroupWarRegion() {
        SelectRegion(groupWarRegion);
        Feedback
            .AddTutorialStep(Tutorial.GroupWarSectorSoloStep())
            .AddTutorialStep(Tutorial.GroupWarSectorGroupedStep())
            .MaybeShowTutorial();

        if(Models.user.hasGroup) {
            if(Models.group.groupWar != null) {
                Transitions.PanReplace(new GroupWarState());
            } else {
                Window.Show<GroupWarRegistrationPage>();
            }
        }
    }

    private void ShowGroupWarSectorDetails(GameObject go) {
        var index = groupWarRegion.GetSectorIndex(go);
        if(index != -1) {
            ShowGroupWarSectorDetails(index);
        }
    }

    /// <summary>
    /// The group membership and war are checked again at tap time, since the group may have changed
    /// after the view opened.
    /// </summary>
    private void ShowGroupWarSectorDetails(int sectorIndex) {
        if(!Models.user.hasGroup || Models.group.groupWar == null) {
            // autoleft from group - show a 'must join clan' dialog
            Window.Show<GroupWarRegistrationPage>();
            return;
        }

        // The sector index from the tapped object is used directly as an index into the group
        // war's sector list, so both must share the same order.
        Group.GroupWar.Sector warSector = Models.group.groupWar.sectors[sectorIndex];

        var battle = warSector.GetActiveBattle();
        if(battle != null) {
            // Battle is active, either we are battling, or it is someone elses battle
            if(warSector.owner is UserProfile && ((UserProfile)warSector.owner).IsMyUser()) {
                // battling this sector
                Controllers.battle.ShowBattlePlay(battle.battleID);
            } else {
                // someone elses battle
                Dialog.Ok(Models.i18n.Get("groupWar.sectors.ongoingBattle.title"),
                          Models.i18n.Get("groupWarSectorIsUnderAttack"));
            }
            return;
        }

        Window.Show<GroupWarSectorDetailsPage>(p => p.SetData(sectorIndex));
    }

    private void ShowSectorDetails(GameObject go) {
        var index = _iterationRegion.GetSectorIndex(go);
        if(index != -1) {
            ShowSectorDetails(index);
        }
    }

    /// <summary>
    /// The index is shared between the region's sector objects and Models.map.sectors, the same
    /// order UpdateSectors relies on.
    /// </summary>
    public void ShowSectorDetails(int sectorIndex) {
        var sector = Models.map.sectors[sectorIndex];

        // Liberated sectors ignore taps.
        if(sector.isLiberated) {
            return;
        }

        if(sector.IsBattleActive()) {
            Controllers.battle.ShowBattlePlay(sector.GetActiveBattle().battleID);
        } else {
            Window.Show<SectorDetailsPage>(p => p.SetData(sectorIndex));
        }
    }

    private void ShowGroupWarRegionDetails() {
        groupWarRegion.ShowSectors();
        _groupWarRegionShown = true;
    }

    private void HideGroupWarRegionDetails() {
        groupWarRegion.HideSectors();
        _groupWarRegionShown = false;
    }

    /// <summary>
    /// Unity's bool test on the region is false when it is null or destroyed, so nothing is shown
    /// and the flag stays false.
    /// </summary>
    public void ShowIterationRegionDetails() {
        if(!_iterationRegion) {
            return;
        }

        _iterationRegion.ShowSectors();

        // Loot is looked up by the user's iteration, not by the region, so the two must agree, as
        // UpdateRegions ensures.
        var loot = Models.con.townMapLoot[Models.user.iteration];
        sectorDetails.SetRegion(Models.map.GetRegionName(_iterationRegion.regionID), loot);
        sectorDetails.SetActive(true);
        _iterationRegionShown = true;
    }

    public void HideIterationRegionDetails() {
        if(!_iterationRegion) {
            Debug.LogError("Hide() _iterationRegion not set - iteration = " + Models.user.iteration);
            return;
        }

        HideRegionDetails(_iterationRegion);
    }

    /// <summary>
    /// Clears _iterationRegionShown for whichever region is passed, and IterationState.DoLeave uses
    /// that to close the region it opened.
    /// </summary>
    private void HideRegionDetails(RegionController region) {
        region.HideSectors();
        sectorDetails.SetActive(false);
        _iterationRegionShown = false;
    }

    public override ACameraController GetCamera() {
        return camera;
    }

    /// <summary>
    /// Opens the map first if this view is inactive, then pans to the current region. If no current
    /// region exists, the map is only toggled.
    /// </summary>
    public void ShowIterationRegion() {
        if(!isActiveAndEnabled) {
            GameController.instance.ToggleMap();
        }
        if(!_iterationRegion) {
            return;
        }
        Transitions.PanReplace(new IterationState(_iterationRegion));
    }

    /// <summary>
    /// Shared base for map view states. The map field is the view cast to MapController, which is
    /// null if the view has another type.
    /// </summary>
    public abstract class BaseState : AViewState {
        protected readonly MapController map;

        protected BaseState(CameraState cameraState) : base(Controllers.map, cameraState) {
            map = view as MapController;
        }
    }

    /// <summary>
    /// Player is viewing the map at the default camera view.
    /// </summary>
    public sealed class DefaultState : BaseState {

        public DefaultState() : base(MapCameraController.STATE_DEFAULT) {}

        /// <summary>
        /// The region marker is visible only while in the default state and is hidden again on
        /// leave.
        /// </summary>
        protected override void DoEnter(IViewState origin) {
            map.ShowRegionMarker();
            UiController.headUpDisplay.Show(HUDView.MAIN | HUDView.MAP);
            UiController.headUpDisplay.SetToggleMapButton(ToggleMapButtonTarget.TOWN);
        }

        protected override void DoLeave(IViewState target) {
            map.HideRegionMarker();
        }
    }

    public sealed class IterationState : BaseState {
        private readonly RegionController _region;

        /// <summary>
        /// The camera target comes from the region's mesh bounds, so a region must be supplied.
        /// </summary>
        public IterationState(RegionController region) : base(region.GetCenter()) {
            if(region == null) {
                throw new ArgumentNullException("region");
            }

            _region = region;
        }

        protected override void DoEnter(IViewState origin) {
            // If the iteration moved on after this state was created, entering shows no details,
            // but DoLeave still hides this region's sectors.
            if(_region != map._iterationRegion) {
                return;
            }

            map.ShowIterationRegionDetails();
            UiController.headUpDisplay.Show(HUDView.MAIN | HUDView.MAP);
            UiController.headUpDisplay.SetToggleMapButton(ToggleMapButtonTarget.TOWN);
        }

        protected override void DoLeave(IViewState target) {
            map.HideRegionDetails(_region);
        }
    }

    /// <summary>
    /// Shows the group war sectors on enter and hides them on leave, which drives the
    /// _groupWarRegionShown flag that ProcessTouch checks.
    /// </summary>
    public sealed class GroupWarState : BaseState {

        public GroupWarState() : base(MapCameraController.STATE_GROUPWAR) {}

        protected override void DoEnter(IViewState origin) {
            map.ShowGroupWarRegionDetails();
            UiController.headUpDisplay.Show(HUDView.MAIN | HUDView.MAP);
            UiController.headUpDisplay.SetToggleMapButton(ToggleMapButtonTarget.TOWN);
        }

        protected override void DoLeave(IViewState target) {
            map.HideGroupWarRegionDetails();
        }
    }

    public sealed class IntroMapState : BaseState {

        public IntroMapState(CameraState state) : base(state) {}

        /// <summary>
        /// Only sets the HUD map button. Neither enter nor leave touches any region or detail view.
        /// </summary>
        protected override void DoEnter(IViewState origin) {
            UiController.headUpDisplay.SetToggleMapButton(ToggleMapButtonTarget.TOWN);
        }

        protected override void DoLeave(IViewState target) {
        }
    }
}
}
