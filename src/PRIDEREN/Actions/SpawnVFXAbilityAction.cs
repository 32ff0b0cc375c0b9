/*
 * Spawns the pooled particle prefab named by ContextString at every targeted card and at the card
 * of each targeted creature, parented under the animation root. Each particle is returned to the
 * "VFX" pool by its own coroutine once its particles have died. With ExtraBoolValue set, the
 * action waits for each despawn before placing the next effect; otherwise all effects play
 * together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Controller;
using PRIDEREN.Context;
using Lorrorio.Core;
using PathologicalGames;

namespace PRIDEREN.Actions
{
	[ActionResolver( Data.ActionType.SpawnVFX )]
	public class SpawnVFXAbilityAction : ActionBase
	{
		// Constructor
		public SpawnVFXAbilityAction()
			: base( )
		{
		}
		
		public override IEnumerator DoResolve( Abilities.AbilityEventData pAbilityEventData, Data.ActionData pActionData, Abilities.TargetGroup pTargetGroup, ActionContext pActionContext )
		{
			string sPrefabName = pActionData.ContextString;

			SpawnPool pSpawnPool = GetSpawnPool();
			var lCards = new List<Model.Card>();
			lCards.AddRange(pTargetGroup.Cards);
			foreach( var pCreature in pTargetGroup.Creatures )
				lCards.Add(pCreature.Card);

			foreach( var pCard in lCards )
			{
				Vector3 tVFXTarget = VFXFactory.GetCardPosition( pCard );
		
				// A null spawn result skips that card with no effect and no despawn coroutine.
				Transform tParticle = pSpawnPool.Spawn ( sPrefabName );
				if( tParticle != null )
				{
					tParticle.SetParent( GameContext.Instance.AnimationParent, false );
					tParticle.position = tVFXTarget;
					tParticle.localScale = Vector3.one;

					bool bWaitDespawn = pActionData.ExtraBoolValue;
					// The despawn coroutine starts in every case, so particles are returned to the
					// pool even when the action does not wait.
					var pCoroutine = CoroutineHelper.Instance.StartCoroutine(DespawnParticle( tParticle ));

					if( bWaitDespawn )
						yield return pCoroutine;
				}
			}
		}

		protected SpawnPool GetSpawnPool()
		{
			return PoolManager.Pools[ "VFX" ];
		}

		protected IEnumerator DespawnParticle( Transform tParticle )
		{
			yield return new WaitForParticleDeath( tParticle );
			GetSpawnPool().Despawn( tParticle );
		}
	}
}
