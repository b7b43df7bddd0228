using scene;
using UnityEngine;

namespace mercApp.scene {
    /// <summary>
    /// A view of the scene (town, map) with its own camera; its view states show and hide it.
    /// </summary>
    public abstract class AView : MonoBehaviour {

        protected void Awake() {
            DoInit();
        }

        protected abstract void DoInit();

        public abstract ACameraController GetCamera();
    }
}
