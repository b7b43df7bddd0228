/*
 * Fullscreen window adding nothing to what FullscreenWindow provides.
 */
using mercApp;
using mercApp.core;
using mercApp.core.actions;
using mercApp.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class AccountDeleted : FullscreenWindow {}
}
