/*
 * Plain data holder with two strings and two integers, created with new.
 */
using UnityEngine;

public class ItemChallenges {
	public string forHuman;
	public string forMachine;

	public int		type;

	public int		step;
}
