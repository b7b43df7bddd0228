using System;
using example;
using GameServer;
using scene;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh game-server stand-in with the data file's state and the example's scene,
/// started as the program starts it; the scene is destroyed afterwards.
/// </summary>
public abstract class GameTest : IDisposable {
    protected readonly Server server = new Server(Server.FreePort());
    protected GameController game;

    protected GameController Start() {
        game = HostScene.Build(server.address);
        Frames(3);
        return game;
    }

    protected static void Frames(int count, float deltaTime = 0.02f) {
        for(int i = 0; i < count; i++) {
            EngineHost.Frame(deltaTime);
        }
    }

    public virtual void Dispose() {
        foreach(var t in UnityEngine.Object.FindObjectsOfType<Transform>(true)) {
            if(t && t.parent == null) {
                UnityEngine.Object.Destroy(t.gameObject);
            }
        }
        PlayerPrefs.DeleteAll();
        EngineHost.Reset();
        server.Dispose();
    }
}
