/*
 * Assembles the objects the game's scripts read at startup: the App with its server address, a
 * ResourceHolder filled with named sprites, and the GameController with its map and pages. The map
 * gets four numbered regions, the four special regions, one transport path with an icon, and a set
 * of pages. Helper methods give every region a mesh with its own material and a state icon with
 * one child per STATES entry. Program later reads those materials and children back to report what
 * the game shows. The GameController is activated last, after all its fields are wired, and
 * returned to the caller.
 */
using System.Linq;
using mercApp;
using mercApp.core.unitystuff;
using mercApp.map;
using prefabs;
using prefabs.specialEvents;
using scene;
using UnityEngine;

namespace example {
    /// <summary>
    /// Does Unity's part: builds the scene that the game's scripts expect (the engine would load it
    /// from the scene file) with the inspector fields set, and activates it.
    /// </summary>
    public static class HostScene {
        /// <summary>
        /// Names of the child objects created under each region's stateIcon. Program.ActiveState
        /// prints the name of the first active one, so these are the only words it can report.
        /// </summary>
        public static readonly string[] STATES = { "active", "none", "money", "fur", "gold", "wood", "cattle" };

        public static GameController Build(string serverAddress) {
            // App is loaded and activated first. Its Awake sets App.instance, and AAction.Run and
            // App.OpenExternalSite read the server address from that instance.
            var app = EngineHost.Load<App>(false);
            app.serverAddress = serverAddress;
            app.gameObject.SetActive(true);

            var icons = EngineHost.Load<ResourceHolder>(false);
            // Chained assignment: both fields refer to the same array, so both hold one sprite per
            // name, in this order.
            icons.rewardImages = icons.resources = Sprites("money", "fur", "gold", "wood", "cattle", "coin");
            icons.avatarIcons = icons.decorationIcons = Sprites("1", "2");
            // Likewise, these five icon fields all share one four-sprite array.
            icons.boosterIcons = icons.durationIcons = icons.productions = icons.questRewards = icons.buildingIcons =
                Sprites("all", "salesBoost", "builder", "barracks");
            icons.gameObject.SetActive(true);

            var game = EngineHost.Load<GameController>(false);
            // The battle, the Easter battle and the Halloween battle all use the town as their
            // hosting view.
            game.battle.view = game.town.easterBattle.view = game.town.halloweenBattle.view = game.town;
            var halloween = game.intro.specialEvents.halloween;
            // The Halloween event object is kept inactive, with its camera mask off and its ground
            // texture reset to the default texture.
            halloween.gameObject.SetActive(false);
            halloween.cameraMask.enabled = false;
            halloween.groundMat.mainTexture = halloween.defaultTexture;
            var map = game.map;
            // Four regions with IDs 1 to 4 sit at indices 0 to 3. Even IDs (2 and 4) are built as
            // outposts, which is what Program's tap labels for regions 2 and 4 assume.
            map.regions = new RegionController[4];
            for(int id = 1; id <= 4; id++) {
                map.regions[id - 1] = Region(map.transform, id, id % 2 == 0);
            }
            // The four special regions already exist on the map. They only need materials and a
            // state icon here; the group war region also gets sectors below.
            foreach(var region in new ARegionController[] { map.happeningRegion, map.groupWarRegion, map.challengeRegion, map.userRegion }) {
                Paint(region);
            }
            // These tags set the special regions apart from the numbered regions, which Region
            // tags "region".
            map.groupWarRegion.region.tag = "groupWarRegion";
            map.challengeRegion.region.tag = "challengeRegion";
            map.happeningRegion.region.tag = "happeningRegion";
            map.userRegion.region.tag = "userRegion";
            // Two group war sectors are created; Program taps the second one as the bandit sector.
            map.groupWarRegion.sectors = Sectors(map.groupWarRegion.transform, "groupWarSector", 2);
            // One transport path object, with a start child and an end child at (10, 0, 0).
            // Program prints the first and last child positions as the ends of the route.
            var path = new GameObject("2").AddComponent<vTween>();
            path.transform.SetParent(map.transform);
            new GameObject("start").transform.SetParent(path.transform);
            var end = new GameObject("end");
            end.transform.SetParent(path.transform);
            end.transform.position = new Vector3(10, 0, 0);
            map.transportPaths = new[] { path };
            map.transportPathDisplay = new[] { new GameObject("2") };
            // A single transport icon of type "fur", also named "fur", which is the name Program
            // prints.
            var icon = EngineHost.Load<TransportIcon>();
            icon.name = icon.type = "fur";
            icon.tag = "transportIcon";
            map.transportIcons = new[] { icon };

            var advent = EngineHost.Load<AdventPage>(false);
            // Three advent doors for days 1, 2 and 3, each parented under the advent page.
            advent.doors = new[] { 1, 2, 3 }.Select(day => { var door = EngineHost.Load<AdventDoor>(); door.day = day; door.transform.SetParent(advent.transform); return door; }).ToArray();

            foreach(var page in new Component[] { EngineHost.Load<scene.ui.HeadUpDisplay>(), advent,
                EngineHost.Load<SectorDetailsPage>(false), EngineHost.Load<OutpostDetailsPage>(false),
                EngineHost.Load<OutpostsPageController>(false), EngineHost.Load<TransportDetailsPage>(false),
                EngineHost.Load<GroupWarRegistrationPage>(false), EngineHost.Load<DialogBox>(false),
                EngineHost.Load<TutorialFeedback>(false), EngineHost.Load<AccountDeleted>(false),
                EngineHost.Load<GroupWarSectorDetailsPage>(false), EngineHost.Load<PvPDetailsPage>(false) }) {
                // Each page object takes its component's type name, e.g. DialogBox.
                page.name = page.GetType().Name;
            }
            // Because activation comes last, the game's scripts start with regions, paths, icons
            // and pages already in place.
            game.gameObject.SetActive(true);
            return game;
        }

        /// <summary>
        /// Builds one numbered region: named "region N", tagged "region", painted, given three
        /// sectors tagged "sector", then activated. With outpost true the component is an
        /// OutpostRegionController, returned as a RegionController.
        /// </summary>
        private static RegionController Region(Transform map, int id, bool outpost) {
            var region = outpost ? EngineHost.Load<OutpostRegionController>(false) : EngineHost.Load<RegionController>(false);
            region.name = "region " + id;
            region.transform.SetParent(map);
            region.regionID = id;
            region.region.tag = "region";
            Paint(region);
            region.sectors = Sectors(region.transform, "sector", 3);
            region.gameObject.SetActive(true);
            return region;
        }

        /// <summary>
        /// Creates count sectors under parent with the given tag. Each gets an empty
        /// shared-material list and its own new mesh material, so a colour set on one sector does
        /// not change another; Program.Colour reads that colour.
        /// </summary>
        private static Sector[] Sectors(Transform parent, string tag, int count) {
            var sectors = new Sector[count];
            for(int i = 0; i < count; i++) {
                sectors[i] = EngineHost.Load<Sector>(false);
                sectors[i].tag = tag;
                sectors[i].transform.SetParent(parent);
                sectors[i].sharedMaterials = new Material[0];
                sectors[i].mesh.sharedMaterial = new Material();
            }
            return sectors;
        }

        /// <summary>
        /// Returns one sprite per name, in order, with only its name set; Program prints these
        /// names for loot icons.
        /// </summary>
        public static Sprite[] Sprites(params string[] names) {
            return System.Array.ConvertAll(names, name => new Sprite { name = name });
        }

        /// <summary>
        /// Gives a region an empty shared-material list, its own mesh material (whose colour
        /// Program.Mode matches against display modes) and a new state icon.
        /// </summary>
        private static void Paint(ARegionController region) {
            region.region.sharedMaterials = new Material[0];
            region.region.mesh.sharedMaterial = new Material();
            region.stateIcon = StateIcon(region.transform);
        }

        /// <summary>
        /// Creates an object named stateIcon under parent, with one child per STATES entry in
        /// STATES order.
        /// </summary>
        private static GameObject StateIcon(Transform parent) {
            var icon = new GameObject("stateIcon");
            icon.transform.SetParent(parent);
            foreach(var state in STATES) {
                new GameObject(state).transform.SetParent(icon.transform);
            }
            return icon;
        }
    }
}
