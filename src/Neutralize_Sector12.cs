/*
 * Tracks a mission in stages. It moves from Neutralize to Defend once any target is destroyed.
 * While defending, it runs ten-second wave countdowns one at a time, counting the waves upward.
 */
using System;
using UnityEngine;

[Serializable]
public class Neutralize_Sector12 : MonoBehaviour
{
	public GameObject[] neutrializeTarget;
	public GameObject dropPod;
	public GameObject[] defendUnits;
	public GameObject[] attackUnits;
	private int wave = 1;
	private int timeTillNextRound;
	private int enemyCount;
	private int enemysLeft;
	private bool waveRunning;
	public sector12Stage missionStage = sector12Stage.Neutralize;

	public virtual void Start ()
	{
	}

	public virtual void Update ()
	{
		if (missionStage == sector12Stage.Neutralize) {
			for (int i = 0; i < neutrializeTarget.Length; i++) {
				// Unity's overloaded equality makes destroyed targets compare equal to null, so
				// losing any single target is enough to advance.
				if ((neutrializeTarget [i] == null)) {
					missionStage = sector12Stage.Defend;
				}
			}
		}
		// While defending, one wave countdown runs at a time.
		if (missionStage == sector12Stage.Defend && !waveRunning) {
			StartCoroutine(nextWave());
		}
		if ((missionStage == sector12Stage.Defend && wave >= 4) && (defendUnits == null) && (attackUnits == null)) {
			missionStage = sector12Stage.Complete;
		}
	}

	public virtual System.Collections.IEnumerator nextWave ()
	{
		waveRunning = true;
		yield return new WaitForSeconds(10);
		wave++;
		waveRunning = false;
	}
}
