/*
 * Receives an animator, its state info and a layer index when an animation exit is reported.
 */
using UnityEngine;

namespace mercApp.animations {
    public interface IAnimationExitListener {
        void OnAnimationExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
    }
}
