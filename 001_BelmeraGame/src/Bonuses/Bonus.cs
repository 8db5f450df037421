/*
 * ScriptableObject bonus. On activation it checks and charges its resource costs, runs the
 * subclass's activation logic, registers itself with the scene Level and dispatches an Activated
 * event. Continuous bonuses schedule their own deactivation after Duration seconds through a
 * coroutine run on the Level, while Endless ones last until Deactivate is called. Deactivate runs
 * the subclass's teardown, unregisters the bonus and dispatches Deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.Bonuses
{
	public abstract class Bonus : ScriptableObject
	{
		[SerializeField] private BonusType _type;
		[SerializeField] private float _duration;
		[SerializeField] private List<TaskCost> _costs;

		private Coroutine _bonusCoroutine;
		
		public float Duration
		{
			get => _duration;
			set => _duration = value;
		}

		public BonusType Type => _type;

		public void Activate()
		{
			// Nothing is charged or activated unless every cost is available.
			if (!CostsAvailable())
			{
				return;
			}
			
			foreach (TaskCost taskCost in _costs)
			{
				//Worker resource can't be charged
				if (!(taskCost.Resource is WorkerResource))
				{
					SceneSingleton<Level.Level>.Instance.ModifyResourceCount(taskCost.Resource, -taskCost.ResourceCount);
				}
			}
			
			PerformActivation();
			SceneSingleton<Level.Level>.Instance.AddBonus(this);

			SceneSingleton<EventManager>.Instance.DispatchEvent(new BonusEvent(BonusEventType.Activated, this));
			
			switch (_type)
			{
				case BonusType.Continuous:
					// The coroutine runs on the Level because a ScriptableObject cannot start
					// coroutines. The handle is kept so Deactivate can stop it early.
					_bonusCoroutine = SceneSingleton<Level.Level>.Instance.StartCoroutine(DeactivationCoroutine());
					break;
				case BonusType.Endless:
					break;
				default:
					throw new System.ArgumentOutOfRangeException();
			}
		}

		public void Deactivate()
		{
			PerformDeactivation();
			if (_bonusCoroutine != null)
			{
				SceneSingleton<Level.Level>.Instance.StopCoroutine(_bonusCoroutine);
			}
			SceneSingleton<Level.Level>.Instance.RemoveBonus(this);
			SceneSingleton<EventManager>.Instance.DispatchEvent(new BonusEvent(BonusEventType.Deactivated, this));
		}

		public bool CostsAvailable()
		{
			return _costs.All(cost => cost.IsAvailable());
		}

		protected virtual void PerformActivation()
		{
		}

		protected virtual void PerformDeactivation()
		{
		}

		private IEnumerator DeactivationCoroutine()
		{
			yield return new WaitForSeconds(_duration);
			
			Deactivate();
		}
	}
}
