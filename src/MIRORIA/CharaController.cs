/*
 * Moves a character around a graph of path points. Init wires the model and view and starts
 * _Execute as a coroutine on the view. That coroutine loops on model.State: in Wait it pauses for
 * a random time and then picks a neighbouring point, which switches the model to Walk, and in Walk
 * it runs Move until the character arrives and then rests. Update must be called every frame so
 * the character faces the way it moves. Unity stops a behaviour's coroutines when its object is
 * disabled, so the view's enable and disable delegates restart the loop after a disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MIRORIA
{
	namespace MyPage
	{
		public class CharaController
		{
			public bool IsDestroy { get; private set; }
			public int ModelNo { get { return model == null ? -1 : model.Number; } }
			public int LooksId { get; set; }
			/// <summary>
			/// The collider's local box is shifted by the current local position; for example, a
			/// center of (0,20) at position (100,50) gives a center of (100,70).
			/// </summary>
			public Bounds Bounds { get { return new Bounds(bounds.center+cachedTrans.localPosition, bounds.size); } }
			public PathData CurrentPath { get; private set; }
			public PathData TargetPath { get; private set; }
			public PathData OldPath { get; private set; }
			public System.Action<CharaController> OnDestroy;

			Transform cachedTrans;
			CharaView view;
			CharaModel model;
			UIPanel panel;
			MyPageCharaManager manager;
			Bounds bounds = new Bounds();
			Vector3 posOld;
			bool bDisable;

			public void Init(CharaModel _model, CharaView _view, MyPageCharaManager mngr, int depth)
			{
				IsDestroy = false;
				model = _model;
				view = _view;
				manager = mngr;
				

				view.Init();
				view.AddDepth(depth);

				cachedTrans = view.transform;
				view.ChangeState(CharaView.State.Wait);
				
				BoxCollider col = view.GetComponent<BoxCollider>();
				if( col != null )
				{
					bounds = new Bounds(col.center, col.size);
					// The collider is copied into bounds and then removed; without a collider,
					// bounds stay zero-sized at the origin.
					GameObject.Destroy(col);
				}

				view.StartCoroutine(_Execute());
				// The flag restarts the loop only after a real disable, so the first enable does
				// not start a second coroutine.
				view.OnEnableDelegate = ()=>
				{
					if(bDisable) {
						view.StartCoroutine(_Execute());
						bDisable = false;
					}
				};
				view.OnDisableDelegate = ()=>{
					bDisable = true;
				};
				
				posOld = cachedTrans.localPosition;
	
				CurrentPath = null;
				TargetPath = null;
				OldPath = null;
			}
			
			public void Destroy()
			{
				if(IsDestroy) { return; }


				IsDestroy = true;
				// Subscribers are notified while the model and view are still set, before the
				// references are cleared.
				if( OnDestroy != null ) OnDestroy(this);
				view.StopAllCoroutines ();

				GameObject.Destroy(view.gameObject);
				model = null;
				view = null;
				cachedTrans = null;
			}
			
			public void Update()
			{
				SetDirection();
			}

			public void LoadAtlas(int looksId)
			{
				if(LooksId == looksId) { return; }
				
				LooksId = looksId;

				// The looks id is used as an eight-digit hex asset name; for example, 255 becomes
				// "000000ff".
				MIRORIAApp.UnitAssetManager.Load(LooksId.ToString("x8"), (bundle, isError)=>{
					// The load can finish after Destroy, when view is already null, so late
					// callbacks are dropped.
					if(IsDestroy) { return; }

					if(isError || bundle == null) { return; }
					view.SetAtlas( (bundle as GameObject).GetComponent<UIAtlas>() );
				});
			}

			public void SetPos(Vector2 pos)
			{
				cachedTrans.localPosition = pos;
			}

			public void SetPos(PathData path)
			{
				cachedTrans.localPosition = path.point;

				SetPath(path);
			}

			public void SetPath(PathData p)
			{
				OldPath = CurrentPath;
				CurrentPath = p;
			}

			void SetDirection()
			{
				Vector3 now = cachedTrans.localPosition;
				Vector3 localScale = cachedTrans.localScale;
				// If x did not change, the scale is left alone, so a character that stops keeps
				// facing its last direction.
				if( now.x > posOld.x ) {
					localScale.x = 1;
					cachedTrans.localScale = localScale;
				}
				else if( now.x < posOld.x ) {
					localScale.x = -1;				
					cachedTrans.localScale = localScale;
				}
				
				posOld = now;
			}

			IEnumerator _Execute()
			{
				while(true)
				{
					switch( model.State )
					{
					case State.Wait:
						view.ChangeState(CharaView.State.Wait);
						// After a pause of 0 to 1.5 seconds, DetectTargetPath needs CurrentPath to
						// be set already through SetPos(PathData) or SetPath.
						yield return new WaitForSeconds( Random.Range( 0, 1.5f ) );
						DetectTargetPath();
						break;
					case State.Walk:
						bool bMoveContinue = false;
						do
						{
							IEnumerator co = Move();
							yield return view.StartCoroutine( co );
							// Move yields a bool as its last value, and Current holds it once the
							// nested coroutine ends; true means Move has chosen a new target and
							// walking goes on.
							bMoveContinue = (bool)co.Current;
						} while( bMoveContinue );

						view.ChangeState(CharaView.State.Wait);
						yield return new WaitForSeconds( Random.Range( 5f, 10f ) );
						break;
					}
				}
			}

			bool DetectTargetPath()
			{
				// 同じ所へ移動しないように
				List<int> list = new List<int>();
				// The point the character just left is skipped. For example, with neighbours {3,7}
				// and OldPath index 3, only 7 is a candidate. If every neighbour was excluded, the
				// full neighbour list is used again.
				foreach( int i in CurrentPath.nearPointIndex ) {
					if( OldPath != null && OldPath.index == i ) { continue; }
					list.Add( i );
				}
				if( list.Count <= 0 ) { list = CurrentPath.nearPointIndex; }

				TargetPath = manager.GetPath( list[Random.Range( 0,list.Count )] );

				// If the manager returns no path, the state stays as it was and the wait loop
				// tries again later.
				if( TargetPath == null ) { return false; }

				model.State = State.Walk;

				return true;
			}

			IEnumerator Move()
			{
				view.ChangeState(CharaView.State.Walk);

				while(true)
				{
					Vector3 nowPos = cachedTrans.localPosition;
					Vector2 vec = new Vector2( TargetPath.point.x-nowPos.x, TargetPath.point.y-nowPos.y );
					
					// 目的地に辿り着いたら
					if( vec.magnitude < 0.1f ) { break; }
					
					vec.Normalize();
					// The step is 32 units per second, scaled by frame time.
					Vector2 moveVec = vec * 32 * Time.deltaTime;
					
					SetPos( new Vector3( nowPos.x + moveVec.x, nowPos.y + moveVec.y ) );
					
					// targetに行き過ぎていた場合
					Vector2 recheckVec = new Vector2( TargetPath.point.x-cachedTrans.localPosition.x, TargetPath.point.y-cachedTrans.localPosition.y );
					// A dot product of zero or less means this step passed the target, so the
					// character snaps onto it and stops.
					if( Vector2.Dot(vec, recheckVec.normalized) <= 0 )
					{
						SetPos( TargetPath.point );
						break;
					}
					
					yield return null;
				}
				
				// Arriving makes the target the current path and the previous one OldPath, which
				// the next choice skips.
				SetPath( TargetPath );

				// If another model holds this point, a new target is picked and Move yields true;
				// if none can be picked, the character waits.
				if( !manager.IsFreePath( CurrentPath.index, ModelNo ) )
				{
					if( !DetectTargetPath() ) {
						model.State = State.Wait;
						yield return false;
						yield break;
					}
					else { yield return true; yield break; }
				}

				model.State = State.Wait;
				yield return false;
			}
		}
	}
}
