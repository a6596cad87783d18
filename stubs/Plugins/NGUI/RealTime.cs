// Stand-in for NGUI's RealTime (NGUI 3.0): time that ignores Time.timeScale.
// The engine stand-in never scales time, so real time is frame time here.

using UnityEngine;

static public class RealTime
{
	static public float time { get { return Time.time; } }

	static public float deltaTime { get { return Time.deltaTime; } }
}
