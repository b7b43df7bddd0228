/*
 * Plays one floating amount label that pops up at a screen point, flies to the resource's target,
 * shrinks and fades out. The static Animate goes through the single instance stored by Init, so
 * Start must have run first. Play resets the state and activates the object, Update drives the
 * timeline from Time.time, and Stop deactivates it.
 */
using scene.audio;
using mercApp.models;
using mercApp.models.types;
using mercApp.core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static mercApp.models.Constants;

public class TransferWaresAni : MonoBehaviour {
	private static readonly Vector2 SCALE_POPUP = Vector2.zero;
	private static readonly Vector2 SCALE_MOVE = Vector2.one;
	private static readonly Vector2 SCALE_FADE = 0.25f*Vector2.one;

	/// <summary>
	/// Timeline in seconds from the start: the pop runs from 0 to 0.1, then the label holds, moves
	/// from 0.75 to 1.45, and fades from 1.05 to 1.55, overlapping the end of the move.
	/// </summary>
	private const float POPUP_START = 0.0f;
	private const float POPUP_DURATION = 0.1f;
	private const float POPUP_END = POPUP_START + POPUP_DURATION;
	private const float MOVE_START = 0.75f;
	private const float MOVE_DURATION = 0.7f;
	private const float MOVE_END = MOVE_START + MOVE_DURATION;
	private const float FADE_START = 1.05f;
	private const float FADE_DURATION = 0.5f;
	private const float FADE_END = FADE_START + FADE_DURATION;
	public Text amount;
	public RectTransform moneyTarget;
	public RectTransform cattleTarget;
	public RectTransform goldTarget;
	public RectTransform furTarget;
	public RectTransform woodTarget;
	private static TransferWaresAni _instance;
	private Dictionary<string, RectTransform> _targets;
	private CanvasGroup _canvasGroup;
	private bool _initialized;
	private Vector2 _origin;
	private Vector2 _target;
	private float _timeStart;
	private bool _running;

	void Start() {
		Init();
		gameObject.SetActive(false);
	}

	void Init() {
		if(_initialized){
			return;
		}
		_instance = this;
		// Keys are the resource strings Animate accepts; any other key makes Play throw
		// KeyNotFoundException.
		_targets = new Dictionary<string, RectTransform>{{"money", moneyTarget}, {"fur", furTarget}, {"gold", goldTarget}, {"wood", woodTarget}, {"cattle", cattleTarget}};
		_canvasGroup = GetComponent<CanvasGroup>();
		_initialized = true;
	}

	void Update () {
		if(!_running) {
			return;
		}

		// Example: at 1.1 s the move fraction is 0.35/0.7 = 0.5, so the label is halfway with
		// scale 0.625, and the fade fraction 0.1 gives alpha 0.9.
		float time = Time.time - _timeStart;
		// Transition into animation
		if(time > POPUP_START && time < POPUP_END) { // Popup
			amount.transform.localScale = Vector2.Lerp(SCALE_POPUP, SCALE_MOVE, (time - POPUP_START) / POPUP_DURATION);
		}
		// Wares travel towards target
		if(time > MOVE_START && time < MOVE_END) {
			amount.transform.localScale = Vector2.Lerp(SCALE_MOVE, SCALE_FADE, (time - MOVE_START) / MOVE_DURATION);
			transform.position = Vector2.Lerp(_origin, _target, (time - MOVE_START) / MOVE_DURATION);
		}
		// Ends Animation
		if(time > FADE_START && time < FADE_END) {
			_canvasGroup.alpha = Mathf.Lerp(1, 0, (time - FADE_START) / (FADE_DURATION));
		}
		if(time >= FADE_END) {
			Stop();
		}
	}

	public static void Animate(string resource, int num, Vector2 origin){
		_instance.Play(resource, num, origin);
	}

	private void Play(string resource, int num, Vector2 origin) {
		// A new call restarts from the beginning rather than waiting for a running animation to
		// finish.
		if(_running) {
			Stop();
		}
		_origin = origin;
		_target = _targets[resource].position;
		amount.text = Utilities.ShortNum(num, true);
		_timeStart = Time.time;
		transform.position = _origin;
		amount.transform.localScale = SCALE_POPUP;
		_canvasGroup.alpha = 1;
		gameObject.SetActive(true);
		_running = true;
	}

	private void Stop() {
		gameObject.SetActive(false);
		_running = false;
	}
}
