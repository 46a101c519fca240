/*
 * Plain data holders. Decoration is a named pose, DistanceTarget is a user with a score and icon,
 * and UserScore is a name and score. JacketBenefit has seven integer bonus fields, and ButtonTypes
 * names the previous and next buttons. GPGSIDs holds constant ids for thirteen achievements and
 * one leaderboard.
 */
using UnityEngine;

public struct Decoration
{
	/// <summary>
	/// The name is paired with a position and a rotation.
	/// </summary>
	public string name;
	public Vector3 position;
	public Quaternion rotation;
}

public struct DistanceTarget
{
	/// <summary>
	/// The user id is separate from the display name.
	/// </summary>
	public string userid;
	public string name;
	public int score;
	public Sprite icon;
}

/// <summary>
/// Constant strings, usable wherever a compile-time constant is required.
/// </summary>
public static class GPGSIDs
{
	public const string achievement_rhinbo = "YOUR_ACHIEVEMENT_ID_RHINBO";
	public const string achievement_notorious = "YOUR_ACHIEVEMENT_ID_NOTORIOUS";
	public const string achievement_hotshot = "YOUR_ACHIEVEMENT_ID_HOTSHOT";
	public const string achievement_tough_guy = "YOUR_ACHIEVEMENT_ID_TOUGH_GUY";
	public const string achievement_pro = "YOUR_ACHIEVEMENT_ID_PRO";
	public const string achievement_renowned = "YOUR_ACHIEVEMENT_ID_RENOWNED";
	public const string achievement_expert = "YOUR_ACHIEVEMENT_ID_EXPERT";
	public const string achievement_amateur = "YOUR_ACHIEVEMENT_ID_AMATEUR";	
	public const string achievement_skilled = "YOUR_ACHIEVEMENT_ID_SKILLED";
	public const string achievement_legend = "YOUR_ACHIEVEMENT_ID_LEGEND";
	public const string achievement_fast_learner = "YOUR_ACHIEVEMENT_ID_FAST_LEARNER";
	public const string achievement_infamous = "YOUR_ACHIEVEMENT_ID_INFAMOUS";
	public const string achievement_novice = "YOUR_ACHIEVEMENT_ID_NOVICE";
	public const string leaderboard_best_runs = "YOUR_LEADERBOARD_ID_BEST_RUNS";
}

/// <summary>
/// The fields are plain ints with no unit fixed by this struct.
/// </summary>
public struct JacketBenefit
{
	public int MagnetDuration;
	public int RageModeDuration;
	public int HeadStartDuration;
	public int RageModeRegen;
	public int ScoreBoosterDuration;
	public int CoinMultiplierDuration;
	public int ScoreMultiplier;
}

public struct UserScore 
{
	public string username;
	/// <summary>
	/// The score here is a float, while DistanceTarget holds an int score.
	/// </summary>
	public float score;
}

public enum ButtonTypes
{
	/// <summary>
	/// NotDefined is first, so it is the value of an unassigned field.
	/// </summary>
	NotDefined,
	Previous,
	Next
}
