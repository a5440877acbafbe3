// Stand-in for the engine's standard camera image effects (motion blur, vignetting, blur): they only
// post-process the picture, so here they are plain scripts whose `enabled` the menus switch by name.
using UnityEngine;

/// <summary>Motion blur on the main camera (Menu: the MotionBlur option).</summary>
public class CameraMBlurScript : MonoBehaviour { }

/// <summary>Darkened screen edges on the main camera (Menu: the Vignetting option).</summary>
public class Vignetting : MonoBehaviour { }

/// <summary>Whole-screen blur on the main camera, on while a menu window is open.</summary>
public class BlurEffect : MonoBehaviour { }
