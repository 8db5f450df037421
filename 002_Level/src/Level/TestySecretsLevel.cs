/*
 * Level that takes its config from the scene's MetaMapManager before base initialization,
 * unpauses, and marks itself started one second later.
 */
using System.Collections;
using System.Collections.Generic;
using Main;
using Belmera.Game.Level;
using UnityEngine;

namespace Level
{
	public class TestySecretsLevel : Belmera.Game.Level.Level
	{
		protected override void Init()
		{
			MetaMapManager mapManager = FindObjectOfType<MetaMapManager>();
			LevelConfig = mapManager.GetConfig();
			base.Init();

			Paused = false;
			StartCoroutine(Startlevel());
		}
		IEnumerator Startlevel()
		{
			yield return new WaitForSeconds(1);
			Started = true;
		}
	}
}
