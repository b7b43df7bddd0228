using System;
using System.Linq;
using GameServer;
using mercApp.map;
using mercApp.models;
using prefabs;
using UnityEngine;

namespace example {
    /// <summary>
    /// Starts the game-server stand-in and the game, runs frames, taps map regions and prints what the game shows.
    /// </summary>
    public static class Program {
        public static void Main() {
            using(var server = new Server(Server.FreePort())) {
                var game = HostScene.Build(server.address);
                Frames(3);
                Console.WriteLine("user " + Models.user.name + ", iteration " + Models.user.iteration + ", coins " + Models.user.coin);
                foreach(var region in game.map.regions) {
                    Console.WriteLine(region.name + ": " + Mode(region) + ", state " + ActiveState(region));
                }

                game.ToggleMap();
                Frames(60);
                var icon = game.map.transportIcons[0];
                Console.WriteLine("transport " + icon.name + " " + (icon.gameObject.activeSelf ? "at " + icon.transform.position : "hidden"));
                foreach(var id in new[] { 2, 4, 3 }) {
                    var before = OpenWindows();
                    game.map.ProcessTouch(game.map.regions[id - 1].region.gameObject);
                    Frames(100);
                    var opened = OpenWindows().Except(before).ToArray();
                    Console.WriteLine("tap region " + id + " -> state " + game.current.GetType().Name + ", opened: " +
                                      (opened.Length == 0 ? "-" : string.Join(", ", opened)));
                }
            }
        }

        private static void Frames(int count) {
            for(int i = 0; i < count; i++) {
                EngineHost.Frame();
            }
        }

        private static string Mode(RegionController region) {
            var color = region.region.mesh.sharedMaterial.color;
            return new[] { "CURRENT", "CONQUERED", "CONQUERED_OUTPOST", "DEFAULT", "OUTPOST" }.First(name =>
                ((RegionDisplayMode)typeof(RegionDisplayMode).GetField(name).GetValue(null)).color.Equals(color));
        }

        private static string ActiveState(ARegionController region) {
            return region.stateIcon.transform.Cast<Transform>().First(t => t.gameObject.activeSelf).name;
        }

        private static string[] OpenWindows() {
            return UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(false)
                .Where(b => b is Page || b is FullscreenWindow || b is DialogBox).Select(b => b.GetType().Name).ToArray();
        }
    }
}
