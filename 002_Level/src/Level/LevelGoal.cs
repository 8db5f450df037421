/*
 * Serializable level condition that adds nothing to CancelableLevelCondition.
 */
using System;
using UnityEngine;
using Belmera.Game.Level;

namespace Level
{
	[Serializable]
	public class LevelGoal : CancelableLevelCondition
	{
	}
}
