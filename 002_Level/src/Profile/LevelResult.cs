/*
 * Serializable record of a level's name, completion and stars. The profile finds results by name
 * and creates a zeroed one on first lookup.
 */
using Belmera.Utils.Singleton;
using System;
using UnityEngine;

namespace Profile
{
	[Serializable]
	public class LevelResult
	{
		private string _levelName;
		private bool _complete;
		private int _starsCount;


		public string LevelName
		{
			set
			{
				_levelName = value;
			}
			get
			{
				return _levelName;
			}
		}

		public bool Complete
		{
			set
			{
				_complete = value;
			}
			get
			{
				return _complete;
			}
		}

		public int StarsCount
		{
			set
			{
				_starsCount = value;
			}
			get
			{
				return _starsCount;
			}
		}
	}
}
