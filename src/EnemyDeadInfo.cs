/*
 * Plain data for one dead enemy: its score, transform and headshot flag.
 */
using UnityEngine;

public class EnemyDeadInfo {

	public int score;
	public Transform transform;
	public bool headShot;
}
