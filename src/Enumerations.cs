/*
 * Declares the game's enumerations for AI behaviour, mouse look axes, easing, HUD element kinds,
 * item and pickup classes, game modes, gun types, menu windows, object kinds and mission stages,
 * and holds no logic of its own.
 */
using UnityEngine;

public enum AIState
{
    Wandering,
    Chasing,
    Attacking
}

public enum Axes
{
    MouseXandY,
    MouseX,
    MouseY
}

public enum DesiredAxis
{
	X,
	Y,
	Z
}

public enum EaseType
{  
	None,
	In, 
	Out,
	InOut
}

public enum GUItype
{
    Hud,
    Clips,
    Ammo,
    progressBar,
    EXPbar,
    energyBar,
    Grenades,
    Credits,
    Wave,
    HPbar
}

public enum ItemsClass
{
    Upgrades,
    Ammo,
    Grenades
}

public enum PickupType
{
    Health, Ammo
}

public enum _gameModes
{
    Survival, MultiSurvival, None
}

public enum aiState
{
    Patrol,
    Seek,
RandomMovement,
Attack,
    Die
}

public enum aiZapperState
{
    Seek,
RandomMovement,
       Attack,
       Die
}

public enum gameModes
{
    Survive, None
}

public enum gunTypes
{
    semiAutomatic,
    automatic,
    Hands,
}

public enum menuWindows
{
	Main,
	Missions,
	Survival,
    Difficulty,
	Highscore,
    Achievements,
	Controls,
	Settings,
	Credits,
	Quit
}

public enum objectTypes
{
    /// <summary>
    /// The @ prefix lets the C# keyword object be used as a member name.
    /// </summary>
    @object,
    ragdoll
}
public enum sector12Stage
    {
        Neutralize,
        Defend,
        Complete
}
