/*
 * Base decision step for a character: Init stores the model, and Execute calls MakeDecision and
 * then Destroy in a single coroutine step. All three are empty virtual hooks, and only subclasses
 * can assign NextAI.
 */
using UnityEngine;
using System.Collections;

namespace MIRORIA
{
	namespace MyPage
	{
		namespace CharaAI
		{
			public class AIBase
			{
				public virtual AIKind Kind { get { return AIKind.Base; } }
				public AIBase NextAI { get; protected set; }
				public CharaModel Model { get; protected set; }
				
				public virtual void Init(CharaModel model)
				{
					Model = model;
				}
				
				public virtual IEnumerator Execute()
				{
					MakeDecision();
					Destroy();
					yield break;
				}

				public virtual void MakeDecision()
				{
				}
				
				protected virtual void Destroy()
				{
				}
			}
		}
	}
}
