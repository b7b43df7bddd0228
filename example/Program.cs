/*
 * Runs the game end to end against a local server on a free port: it builds the scene, advances
 * frames, and prints the loaded user plus each region's display mode and state. It then opens the
 * map and taps objects one by one. Each Tap hands the object to the map controller, runs 100
 * frames, and lists the windows that became active in between. It then closes those windows so the
 * next tap's comparison starts from the earlier set. Region modes, sector states and region states
 * are read back from the material colours and active state-icon children that HostScene set up.
 */
using System;
using System.Linq;
using GameServer;
using mercApp.map;
using mercApp.models;
using prefabs;
using scene;
using UnityEngine;

namespace example {
    /// <summary>
    /// Starts the game-server stand-in and the game, runs frames, taps map regions and prints what the game shows.
    /// </summary>
    public static class Program {
        public static void Main() {
            // The server is disposed when the using block ends, including on the early return
            // below.
            using(var server = new Server(Server.FreePort())) {
                var game = HostScene.Build(server.address);
                // Three frames give the game time to load. If no user model has arrived by then,
                // the windows open at that point are printed and the run stops.
                Frames(3);
                if(Models.user == null) {
                    Console.WriteLine("not loaded, opened: " + string.Join(", ", OpenWindows().Select(Describe)));
                    return;
                }
                Console.WriteLine("user " + Models.user.name + ", iteration " + Models.user.iteration + ", coins " + Models.user.coin);
                // Mode and ActiveState both use First, so they throw if a region's colour matches
                // no display mode or no state child is active.
                foreach(var region in game.map.regions) {
                    Console.WriteLine(region.name + ": " + Mode(region) + ", state " + ActiveState(region));
                }

                Console.WriteLine("challenge region: state " + ActiveState(game.map.challengeRegion));

                // Sixty frames after toggling the map let the transport icon move along its path
                // before its position is read.
                game.ToggleMap();
                Frames(60);
                var icon = game.map.transportIcons[0];
                var path = game.map.transportPaths[0].transform;
                Console.WriteLine("transport " + icon.name + " " + (icon.gameObject.activeSelf ? "at " + icon.transform.position : "hidden") +
                                  " on its path from " + path.GetChild(0).position + " to " + path.GetChild(path.childCount - 1).position);
                var map = game.map;
                // These are the sectors of region 3 (index 2), inspected after region 3 is tapped.
                var sectors = map.regions[2].sectors;
                // Taps run in this order, and each one depends on the state the earlier ones left;
                // for example, region 1 is tapped while the group war sectors show.
                Tap("region 2 (conquered outpost)", map.regions[1].region.gameObject);
                Tap("region 4 (locked outpost)", map.regions[3].region.gameObject);
                Tap("transport icon", icon.gameObject);
                Tap("group war region", map.groupWarRegion.region.gameObject);
                Tap("group war sector 2 (bandit)", map.groupWarRegion.sectors[1].gameObject);
                Tap("region 1 (while group war sectors show)", map.regions[0].region.gameObject);
                Tap("challenge region", map.challengeRegion.region.gameObject);
                Tap("happening region", map.happeningRegion.region.gameObject);
                Tap("region 3 (current)", map.regions[2].region.gameObject);
                // After region 3 is tapped, this prints its sector colours and the loot entries in
                // the sector details page, each as icon name plus amount text.
                Console.WriteLine("  sectors: " + string.Join(", ", sectors.Select(Colour)) + "; loot: " +
                                  string.Join(", ", map.sectorDetails.lootContainer.GetComponentsInChildren<SectorDetailLoot>().Select(l => l.iconImage.sprite.name + " " + l.amountText.text)));
                Tap("sector 3 (free)", sectors[2].gameObject);
                Tap("sector 2 (battle 7)", sectors[1].gameObject);
            }
        }

        /// <summary>
        /// Compares the active windows before and after the touch, so only windows opened by this
        /// tap are reported. New tutorial feedback is advanced with Feedback.Next; every other new
        /// window is deactivated.
        /// </summary>
        private static void Tap(string what, GameObject target) {
            var before = OpenWindows();
            Controllers.map.ProcessTouch(target);
            Frames(100);
            var opened = OpenWindows().Except(before).ToArray();
            Console.WriteLine("tap " + what + " -> state " + GameController.instance.current.GetType().Name + ", opened: " +
                              (opened.Length == 0 ? "-" : string.Join(", ", opened.Select(Describe))));
            foreach(var window in opened) {
                if(window is TutorialFeedback) {
                    Feedback.Next();
                } else {
                    window.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Returns the type name, followed by the window's non-empty texts joined by " | " inside
        /// quotes; windows without text show the type name alone.
        /// </summary>
        private static string Describe(MonoBehaviour window) {
            var text = window.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t));
            return window.GetType().Name + (text.Any() ? " \"" + string.Join(" | ", text) + "\"" : "");
        }

        /// <summary>
        /// Uses exact Equals against the map's battled and conquered colours; any other colour
        /// counts as free.
        /// </summary>
        private static string Colour(Sector sector) {
            var color = sector.mesh.sharedMaterial.color;
            return color.Equals(MapColors.battledSector) ? "battle" : color.Equals(MapColors.conqueredSector) ? "liberated" : "free";
        }

        private static void Frames(int count) {
            for(int i = 0; i < count; i++) {
                EngineHost.Frame();
            }
        }

        /// <summary>
        /// Looks up each named static field of RegionDisplayMode by reflection and returns the
        /// first one whose colour equals the region mesh's colour. Throws when none matches.
        /// </summary>
        private static string Mode(RegionController region) {
            var color = region.region.mesh.sharedMaterial.color;
            return new[] { "CURRENT", "CONQUERED", "CONQUERED_OUTPOST", "DEFAULT", "OUTPOST" }.First(name =>
                ((RegionDisplayMode)typeof(RegionDisplayMode).GetField(name).GetValue(null)).color.Equals(color));
        }

        /// <summary>
        /// Returns the name of the first active child of the state icon, in STATES order; throws if
        /// no child is active.
        /// </summary>
        private static string ActiveState(ARegionController region) {
            return region.stateIcon.transform.Cast<Transform>().First(t => t.gameObject.activeSelf).name;
        }

        /// <summary>
        /// Passing false leaves out inactive objects, so only shown pages, fullscreen windows,
        /// dialog boxes and tutorial feedback count as open.
        /// </summary>
        private static MonoBehaviour[] OpenWindows() {
            return UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(false)
                .Where(b => b is Page || b is FullscreenWindow || b is DialogBox || b is TutorialFeedback).ToArray();
        }
    }
}
