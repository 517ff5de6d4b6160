using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Z.Tools.ZTween{
	/// <summary>
	/// Manager class of the ZTween. Which includes all methods to use with them.
	/// </summary>
	public class ZTweenManager : MonoBehaviour {

		#region Variables
		/// <summary> The go z tween manager game object. </summary>
		private static GameObject goZTweenManager;
		/// <summary> True if it is initialized z tween. </summary>
		private static bool isInitializedZTweens = false;
		/// <summary> Maximum active z tween up to a shared intance. </summary>
		private static int maxZTweens = 100;
		/// <summary> Instance active z tween(s). </summary>
		private static ZTween[] zTweens;
		/// <summary> List of z tween that same time is active. </summary>
		private static LinkedList<int> zTweenActived;
		/// <summary> Last index of z tween actived in use. </summary>
		private static int idxLastActivedZTween = 0;

		#endregion
	
		/// <summary>
		/// The Update method is to trigger ZTween when it is active. Then it asign new vlaue with unscaled time or scale time.
		/// </summary>
		private void Update() {
			// Nothing is read when no tween is running, so an idle manager costs only this count
			// check each frame.
			if(zTweenActived.Count > 0){
				LinkedListNode<int> currNode = zTweenActived.First;
				// The next node is taken before the current one can be removed. LinkedList.Remove
				// detaches the node and clears its Next, so reading Next after removal would end
				// the walk early.
				LinkedListNode<int> nextNode = currNode.Next;
		
				// Both deltas are read once per frame so every tween in this pass advances by the
				// same step. Each tween then picks scaled or unscaled time for itself.
				float deltaTime = Time.deltaTime;
				float unscaledDeltaTime = Time.unscaledDeltaTime;

				while(currNode != null){
					int idx = currNode.Value;
					// A finished tween is skipped unless it is marked for auto-dispose. Such a
					// tween still needs one more Update so it can release itself and turn inactive
					// before the check below.
					if(!zTweens[idx].isZTweenFinished||zTweens[idx].isAutoDispose){
						zTweens[idx].Update(deltaTime,unscaledDeltaTime); 
					}
					// Any slot that is no longer active leaves the active list in the same frame.
					// GetZTween can then hand that slot out again.
					if(!zTweens[idx].isZTweenActive){
						zTweenActived.Remove(currNode);
					}

					// This moves to the saved next node, not to currNode.Next, because currNode
					// may have been removed above.
					currNode = nextNode;
					// Once nextNode is null, currNode is the last node or null. The loop then ends
					// after at most one more pass.
					if(nextNode!=null)
						nextNode = currNode.Next;
				}
			}
		}

		/// <summary>
		/// All active Z tween will be paused.
		/// </summary>
		public static void PauseAll(){
			// Pausing turns off the manager's own GameObject, so Unity stops calling its Update.
			// Every tween freezes at its current value and no time is added while paused.
			if(isInitializedZTweens)
				goZTweenManager.SetActive(false);
		}

		/// <summary>
		/// All paused active Z tween will be resumed.
		/// </summary>
		public static void ResumeAll(){
			// Turning the GameObject back on restarts the per-frame Update. Tweens continue from
			// where they stopped, because no delta time was collected while paused.
			if(isInitializedZTweens)
				goZTweenManager.SetActive(true);
		}

		/// <summary>
		/// All active Z tween will be removed.
		/// </summary>
		public static void DisposeAll(){
			// Before the first tween there is no pool and no manager, so nothing is left to do.
			if(!isInitializedZTweens)
				return;
			// With an empty list, First would be null and currNode.Next would throw. The count
			// check prevents that.
			if(zTweenActived.Count>0){
				LinkedListNode<int> currNode = zTweenActived.First;
				// As in Update, the next node is saved first because the current node is removed
				// inside the loop.
				LinkedListNode<int> nextNode = currNode.Next;

				while(currNode != null){
					int idx = currNode.Value;
					// Each tween is disposed before its index leaves the active list, so no slot
					// is left both active and untracked.
					zTweens[idx].Dispose();
					zTweenActived.Remove(currNode);
		
					currNode = nextNode;
					if(nextNode!=null)
						nextNode = currNode.Next;
				}

			}
			// The manager is always switched back on, even if it was paused. After DisposeAll,
			// tweens created later run without a separate ResumeAll.
			goZTweenManager.SetActive(true);
		}

		/// <summary>
		/// Initialize ZTweenManager with new maximum instance z tween.
		/// </summary>
		/// <param name="newMaxZTweens">The new maximum z tween instance.</param>
		public static void Initialize(int newMaxZTweens){
			// The new size only takes effect before the pool is built. After the first tween
			// request the arrays are already allocated, and this call is ignored.
			if(!isInitializedZTweens){
				// No range check is made here. The value becomes the length of the tween array and
				// the bound of every pool search in GetZTween.
				maxZTweens = newMaxZTweens;
			}
		}

		/// <summary>
		/// Internal initializing everything would be needed.
		/// </summary>
		private static void Initialize(){
			// The flag is set first, so any later GetZTween call skips building the pool and sees
			// the same static arrays.
			isInitializedZTweens = true;
			zTweenActived = new LinkedList<int>();
			// The pool size is fixed here. No tween objects are ever created or freed later; slots
			// are only reused.
			zTweens = new ZTween[maxZTweens];
			// The manager creates its own host GameObject with this component attached. Update
			// then runs once per frame for the shared pool.
			goZTweenManager = new GameObject("ZTween Manager",typeof(ZTweenManager));
			// The host survives scene loads, so tweens keep running across scene changes. The
			// static references to it also stay valid.
			DontDestroyOnLoad(goZTweenManager);

			// Every slot is filled up front. GetZTween can then read isZTweenActive on any index
			// without a null check.
			for (int i = 0; i < maxZTweens; i++) {
				zTweens[i] = new ZTween ();
			}


		}

		/// <summary>
		/// Return active z tween to used.
		/// If it is till initialized, process will do automatically initializing.
		/// </summary>
		/// <returns>The active z tween to used.</returns>
		private static ZTween GetZTween(){
			// The first request of any kind builds the pool lazily. Creating a tween is therefore
			// what brings the manager object into being.
			if(!isInitializedZTweens){
				Initialize();
			}
			// The search starts just after the slot handed out last. The same freed slot is not
			// picked again right away, and the work spreads over the pool.
			int idxZTween = idxLastActivedZTween + 1;
			// This first pass runs from the start point to the end of the pool. Example with 100
			// slots and last index 98: slot 99 is checked here, then 0 to 98 below.
			for(int i = idxZTween; i < maxZTweens;i++){
				if(!zTweens[i].isZTweenActive){
					// The index joins the active list as soon as the slot is chosen, before the
					// caller initializes it. Update will visit it from the next frame.
					zTweenActived.AddLast(i);
					idxLastActivedZTween = i;
					return zTweens[i];
				}
			}
			// The wrap-around pass covers slot 0 up to and including the last handed-out slot.
			// Together with the first pass, every slot is checked exactly once.
			for(int i = 0; i < idxZTween;i++){
				if(!zTweens[i].isZTweenActive){
					zTweenActived.AddLast(i);
					idxLastActivedZTween = i;
					return zTweens[i];
				}
			}

			// When every slot is busy, null is returned. Each ActivateNewZTween overload passes
			// that null straight back to the public caller.
			Debug.LogError("All ZTween are active!");
			return null;
		}
		/// <summary>
		/// Convert Quaternion to vector3.
		/// </summary>
		/// <returns>Euler Angles in vector3.</returns>
		/// <param name="quaternion">Original Quaternion.</param>
		static Vector3 GetEulerAnglesFromQuaternion(Quaternion quaternion){
			
			// Only the squares of x, y and z are needed by the formula below, so w is not squared.
			float sqX = quaternion.x * quaternion.x;
			float sqY = quaternion.y * quaternion.y;
			float sqZ = quaternion.z * quaternion.z;
			// The angles are taken in Unity's euler order (z, then x, then y), and the radians of
			// Mathf.Asin and Mathf.Atan2 are turned into the degrees eulerAngles takes.
			return new Vector3(Mathf.Asin(2f * (quaternion.x * quaternion.w - quaternion.y * quaternion.z)),
			  Mathf.Atan2(2f * quaternion.x * quaternion.z + 2f * quaternion.y * quaternion.w, 1 - 2f * (sqX + sqY)),
			  Mathf.Atan2(2f * quaternion.x * quaternion.y + 2f * quaternion.z * quaternion.w, 1 - 2f * (sqX + sqZ))) * Mathf.Rad2Deg;
		}
	
		#region All ZTween
		/// <summary>
		/// Simple AudioSource Volume Fade from 'from' to 'to' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="audioSource">Which AudioSource will be change.</param>
		/// <param name="from">Start value.</param>
		/// <param name="to">End Value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'from' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> audio motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween AudioVolume(AudioSource audioSource,float from,float to,float timeLength,bool isAutoPlay = true){
			// A float tween is packed into x of a Vector3 with y and z at zero. Both size flags
			// are false, so only one component is treated as meaningful.
			return ActivateNewZTween(audioSource,new Vector3(from,0,0),new Vector3(to,0,0),timeLength,isAutoPlay,false,false,GetZTween(),ZTweenActionType.AUDIO_VOLUME);
		}
		/// <summary>
		/// Simple AudioSource Volume Fade from 'audioSource.volume' to 'to' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="audioSource">Which AudioSource will be change.</param>
		/// <param name="to">End Value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'audioSource.volume' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> audio motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween AudioVolumeTo(AudioSource audioSource,float to,float timeLength,bool isAutoPlay = true){
			// C# evaluates arguments left to right, so the current volume is read before GetZTween
			// runs. On the first call this read happens even before the pool exists.
			return ActivateNewZTween(audioSource,new Vector3(audioSource.volume,0,0),new Vector3(to,0,0),timeLength,isAutoPlay,false,false,GetZTween(),ZTweenActionType.AUDIO_VOLUME);
		}

		/// <summary>
		/// Simple AudioSource Volume Fade from 'values' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="audioSource">Which AudioSource will be change.</param>
		/// <param name="values">Volume values array.</param>
		/// <param name="timeLength">Estimated time needed takes from 'values[0]' to 'values[values.Length -1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> audio motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween AudioVolumeInValues(AudioSource audioSource,float[] values,float timeLength,bool isAutoPlay = true){
			// Each volume becomes the x of a Vector3, so the array overload of ActivateNewZTween
			// can be shared by all value kinds.
			Vector3[] values3 = new Vector3[values.Length];
			for (int i = 0; i < values.Length; i++) {
				values3[i] = new Vector3(values[i],0,0);
			}
			return ActivateNewZTween(audioSource,values3,timeLength,isAutoPlay,false,false,GetZTween(),ZTweenActionType.AUDIO_VOLUME);
		}
	
		/// <summary>
		/// Simple Transform position to 'from' to 'to' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="from">Start position.</param>
		/// <param name="to">End Position.</param>
		/// <param name="timeLength">Estimated time needed takes transform position from 'from' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> position motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween MovePosition(Transform transform,Vector3 from,Vector3 to,float timeLength,bool isAutoPlay = true){
			// Positions pass isUseVector3 as true, so all three axes are tweened.
			return ActivateNewZTween(transform,from,to,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_POSITION);
		}

		/// <summary>
		/// Simple Transform position to "to" while "timeLength".
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="to">End Position.</param>
		/// <param name="timeLength">Estimated time needed takes transform position to "to".</param>
		/// <param name="isAutoPlay">If set to <c>true</c> position motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween MovePositionTo(Transform transform,Vector3 to,float timeLength,bool isAutoPlay = true){
			// The start point is the world position at call time. Later changes to the transform
			// before Play are not picked up.
			return ActivateNewZTween(transform,transform.position,to,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_POSITION);
		}

		/// <summary>
		/// Simple Transform position from 'paths';
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="paths">Paths position array for position motion.</param>
		/// <param name="timeLength">Estimated time needed takes transform position from 'paths[0]' to 'paths[paths.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> position motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween MovePositionInPaths(Transform transform,Vector3[] paths,float timeLength,bool isAutoPlay = true){
			return ActivateNewZTween(transform,paths,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_POSITION);
		}

		/// <summary>
		/// Simple Transform position from 'transformPaths';
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="transformPaths">Paths transform array for position motion.</param>
		/// <param name="timeLength">Estimated time needed takes transform position from 'transformPaths[0].position' to 'transformPaths[transformPaths.Length-1].position'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> position motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween MovePositionInPaths(Transform transform,Transform[] transformPaths,float timeLength,bool isAutoPlay = true){

			// Positions of the given transforms are copied once here. Moving those transforms
			// afterwards does not change the path.
			Vector3[] paths = new Vector3[transformPaths.Length];
			for (int i = 0; i < transformPaths.Length; i++) {
				// A null entry in transformPaths throws here, before any pool slot is claimed.
				paths[i] = transformPaths[i].position;
			}
			return ActivateNewZTween(transform,paths,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_POSITION);
		}

		/// <summary>
		/// Simple Transform local position from 'from' to 'to' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="from">Start local position.</param>
		/// <param name="to">End local Position.</param>
		/// <param name="timeLength">Estimated time needed takes transform local position from 'from' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> local position motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween MoveLocalPosition(Transform transform,Vector3 from,Vector3 to,float timeLength,bool isAutoPlay = true){
			return ActivateNewZTween(transform,from,to,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_POSITION_LOCAL);
		}

		/// <summary>
		/// Simple Transform local position to "to" while "timeLength".
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="to">End local Position.</param>
		/// <param name="timeLength">Estimated time needed takes transform local position to "to".</param>
		/// <param name="isAutoPlay">If set to <c>true</c> position motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween MoveLocalPositionTo(Transform transform,Vector3 to,float timeLength,bool isAutoPlay = true){
			// The start point is the local position at call time, taken before GetZTween is
			// called.
			return ActivateNewZTween(transform,transform.localPosition,to,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_POSITION_LOCAL);
		}

		/// <summary>
		/// Simple Transform local position to "to" while "timeLength".
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="paths">Paths local position array for local position motion.</param>
		/// <param name="timeLength">Estimated time needed takes transform local position from 'paths[0]' to 'paths[paths.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> position motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween MoveLocalPositionInPaths(Transform transform,Vector3[] paths,float timeLength,bool isAutoPlay = true){
			return ActivateNewZTween(transform,paths,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_POSITION_LOCAL);
		}
		
		/// <summary>
		/// Simple Transform rotation with Euler Angles from 'from' to 'to' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="from">Start Euler Angles.</param>
		/// <param name="to">End Euler Angles.</param>
		/// <param name="timeLength">Estimated time needed takes transform rotation from 'from' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> rotation motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween RotateEulerAngles(Transform transform,Vector3 from,Vector3 to,float timeLength,bool isAutoPlay = true){
			// Euler angles are tweened as plain Vector3 values, component by component. No
			// wrapping between values such as 350 and 10 is done here.
			return ActivateNewZTween(transform,from,to,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ROTATION);
		}
		/// <summary>
		/// Simple Transform rotation with Euler Angles to "to" while "timeLength".
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="to">End Euler Angles</param>
		/// <param name="timeLength">Estimated time needed takes transform rotation to "to".</param>
		/// <param name="isAutoPlay">If set to <c>true</c> rotation motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween RotateEulerAnglesTo(Transform transform,Vector3 to,float timeLength,bool isAutoPlay = true){
			// transform.eulerAngles is read at call time. Unity reports it in the range 0 to 360,
			// which sets the direction of each component's change.
			return ActivateNewZTween(transform,transform.eulerAngles,to,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ROTATION);
		}
		
		/// <summary>
		/// Simple Transform rotation with Euler Angles from "values" while "timeLength".
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="values">Euler Angles from values array.</param>
		/// <param name="timeLength">Estimated time needed takes transform rotation from 'values[0]' to 'values[values.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> rotation motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween RotateEulerAnglesInValues(Transform transform,Vector3[] values,float timeLength,bool isAutoPlay = true){
			return ActivateNewZTween(transform,values,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ROTATION);
		}

		/// <summary>
		/// Simple Transform local rotation with Euler Angles from 'from' to 'to' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="from">Start Euler Angles.</param>
		/// <param name="to">End Euler Angles.</param>
		/// <param name="timeLength">Estimated time needed takes transform local rotation from 'from' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> local rotation motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween RotateLocalEulerAngles(Transform transform,Vector3 from,Vector3 to,float timeLength,bool isAutoPlay = true){
			return ActivateNewZTween(transform,from,to,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ROTATION_LOCAL);
		}
		/// <summary>
		/// Simple Transform local rotation with Euler Angles to "to" while "timeLength".
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="to">End Euler Angles.</param>
		/// <param name="timeLength">Estimated time needed takes transform local rotation to "to".</param>
		/// <param name="isAutoPlay">If set to <c>true</c> local rotation motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween RotateLocalEulerAnglesTo(Transform transform,Vector3 to,float timeLength,bool isAutoPlay = true){
			// localEulerAngles is read at call time, so the start follows the rotation relative to
			// the parent.
			return ActivateNewZTween(transform,transform.localEulerAngles,to,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ROTATION_LOCAL);
		}
		
		/// <summary>
		/// Simple Transform local rotation with Euler Angles from "values" while "timeLength".
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="values">Euler Angles from values array.</param>
		/// <param name="timeLength">Estimated time needed takes transform local rotation from 'values[0]' to 'values[values.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> local rotation motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween RotateLocalEulerAnglesInValues(Transform transform,Vector3[] values,float timeLength,bool isAutoPlay = true){
			return ActivateNewZTween(transform,values,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ROTATION_LOCAL);
		}

		/// <summary>
		/// Simple Transform rotation with Quaternion from 'from' to 'to' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="from">Start rotation.</param>
		/// <param name="to">End Rotation.</param>
		/// <param name="timeLength">Estimated time needed takes transform rotation from 'from' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> rotation motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween RotateQuaternion(Transform transform,Quaternion from,Quaternion to,float timeLength,bool isAutoPlay = true){
			// Both quaternions become Vector3 values through GetEulerAnglesFromQuaternion and are
			// then tweened like euler angles under TRANSFORM_ROTATION.
			Vector3 fromEA,toEA;
			fromEA = GetEulerAnglesFromQuaternion(from);
			toEA = GetEulerAnglesFromQuaternion(to);
			return ActivateNewZTween(transform,fromEA,toEA,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ROTATION);
		}
		/// <summary>
		/// Simple Transform rotation with Quaternion to "to" while "timeLength".
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="to">End Rotation.</param>
		/// <param name="timeLength">Estimated time needed takes transform rotation to "to".</param>
		/// <param name="isAutoPlay">If set to <c>true</c> rotation motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween RotateQuaternionTo(Transform transform,Quaternion to,float timeLength,bool isAutoPlay = true){
			Vector3 fromEA,toEA;
			// The start comes from the current world rotation, passed through the same conversion
			// as the target so both ends use one formula.
			fromEA = GetEulerAnglesFromQuaternion(transform.rotation);
			toEA = GetEulerAnglesFromQuaternion(to);
			return ActivateNewZTween(transform,fromEA,toEA,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ROTATION);
		}

		/// <summary>
		///Simple Transform rotation with Quaternion from "values" while "timeLength".
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="values">Quaternion from values array.</param>
		/// <param name="timeLength">Estimated time needed takes transform rotation from 'values[0]' to 'values[values.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> rotation motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween RotateQuaternionInValues(Transform transform,Quaternion[] values,float timeLength,bool isAutoPlay = true){
			// Every quaternion goes through the same conversion, so the whole path is expressed in
			// that helper's units.
			Vector3[] euler = new Vector3[values.Length];
			for (int i = 0; i < values.Length; i++) {
				euler[i] = GetEulerAnglesFromQuaternion(values[i]);
			}

			return ActivateNewZTween(transform,euler,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ROTATION);
		}

		/// <summary>
		/// Simple Transform local rotation with Quaternion from 'from' to 'to' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="from">Start rotation.</param>
		/// <param name="to">End Rotation.</param>
		/// <param name="timeLength">Estimated time needed takes transform local rotation from 'from' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> local rotation motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween RotateLocalQuaternion(Transform transform,Quaternion from,Quaternion to,float timeLength,bool isAutoPlay = true){
			// Same conversion as RotateQuaternion, but the action type targets the local rotation.
			Vector3 fromEA,toEA;
			fromEA = GetEulerAnglesFromQuaternion(from);
			toEA = GetEulerAnglesFromQuaternion(to);
			return ActivateNewZTween(transform,fromEA,toEA,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ROTATION_LOCAL);
		}
		/// <summary>
		/// Simple Transform local rotation with Quaternion to "to" while "timeLength".
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="to">End Rotation.</param>
		/// <param name="timeLength">Estimated time needed takes transform local rotation from to "to".</param>
		/// <param name="isAutoPlay">If set to <c>true</c> local rotation motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween RotateLocalQuaternionTo(Transform transform,Quaternion to,float timeLength,bool isAutoPlay = true){
			Vector3 fromEA,toEA;
			// The start is the current localRotation, converted the same way as the target.
			fromEA = GetEulerAnglesFromQuaternion(transform.localRotation);
			toEA = GetEulerAnglesFromQuaternion(to);
			return ActivateNewZTween(transform,fromEA,toEA,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ROTATION_LOCAL);
		}

		/// <summary>
		/// Simple Transform Local rotation with Quaternion from "values" while "timeLength".
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="values">Quaternion from values array.</param>
		/// <param name="timeLength">Estimated time needed takes transform local rotation from 'values[0]' to 'values[values.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> local rotation motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween RotateLocalQuaternionInValues(Transform transform,Quaternion[] values,float timeLength,bool isAutoPlay = true){
			
			// Each local rotation key is converted once here, before a pool slot is taken.
			Vector3[] euler = new Vector3[values.Length];
			for (int i = 0; i < values.Length; i++) {
				euler[i] = GetEulerAnglesFromQuaternion(values[i]);
			}
			
			return ActivateNewZTween(transform,euler,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ROTATION_LOCAL);
		}
		
		/// <summary>
		/// Simple Transform loal scale from 'from' to 'to'  while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="from">Start local scale.</param>
		/// <param name="to">End local scale.</param>
		/// <param name="timeLength">Estimated time needed takes transform local scale from 'from' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> local scale motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween ScaleLocalScale(Transform transform,Vector3 from,Vector3 to,float timeLength,bool isAutoPlay = true){
			return ActivateNewZTween(transform,from,to,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_SCALE_LOCAL);
		}
		/// <summary>
		/// Simple Transform local scale to "to" while "timeLength".
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="to">End Local Scale.</param>
		/// <param name="timeLength">Estimated time needed takes transform local scale to "to".</param>
		/// <param name="isAutoPlay">If set to <c>true</c> local scale motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween ScaleLocalScaleTo(Transform transform,Vector3 to,float timeLength,bool isAutoPlay = true){
			// The start is the local scale at call time.
			return ActivateNewZTween(transform,transform.localScale,to,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_SCALE_LOCAL);
		}

		/// <summary>
		///Simple Transform local scale from "values" while "timeLength".
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="transform">Which Transform will be change.</param>
		/// <param name="values">Local scale from values array.</param>
		/// <param name="timeLength">Estimated time needed takes transform local scale from 'values[0]' to 'values[values.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> local scale motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween ScaleLocalScaleInValues(Transform transform,Vector3[] values,float timeLength,bool isAutoPlay = true){
			return ActivateNewZTween(transform,values,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_SCALE_LOCAL);
		}

		/// <summary>
		/// Simple movement z tween from 'valueFrom' to 'valueTo' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="valueFrom">Start value.</param>
		/// <param name="valueTo">End value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFrom' to 'valueTo'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> movement motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween ValueFromTo(float valueFrom,float valueTo,float timeLength,bool isAutoPlay = true){
			// Without a target object and with the default action type NONE, only the value itself
			// is tweened. Nothing in the scene is written by this call.
			return ActivateNewZTween(new Vector3(valueFrom,0,0),new Vector3(valueTo,0,0),timeLength,isAutoPlay,false,false,GetZTween());
		}
		
		/// <summary>
		///Simple movement z tween from 'valueFrom' to 'valueTo' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="valueFrom">Start vector2 value.</param>
		/// <param name="valueTo">End vector2 value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFrom' to 'valueTo'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> movement motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween ValueFromTo(Vector2 valueFrom,Vector2 valueTo,float timeLength,bool isAutoPlay = true){
			// A Vector2 becomes x and y with z at zero, and isUseVector2 marks the first two
			// components as used.
			return ActivateNewZTween(new Vector3(valueFrom.x,valueFrom.y,0),new Vector3(valueTo.x,valueTo.y,0),timeLength,isAutoPlay,true,false,GetZTween());
		}
		
		/// <summary>
		///Simple movement z tween from 'valueFrom' to 'valueTo' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="valueFrom">Start vector3 value.</param>
		/// <param name="valueTo">End vector3 value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFrom' to 'valueTo'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> movement motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween ValueFromTo(Vector3 valueFrom,Vector3 valueTo,float timeLength,bool isAutoPlay = true){
			// All three components are used, so isUseVector3 is true.
			return ActivateNewZTween(valueFrom,valueTo,timeLength,isAutoPlay,false,true,GetZTween());
		}
		
		/// <summary>
		/// Simple movement z tween at 'values' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="values">Values source.</param>
		/// <param name="timeLength">Estimated time needed takes from 'values[0]' to 'values[values.Length -1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> movement motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween ValuesFromTo(float[] values,float timeLength,bool isAutoPlay = true){
			// Each float becomes the x of a Vector3 with y and z at zero. An empty array gives an
			// empty path, which is passed on unchanged.
			Vector3[] values3 = new Vector3[values.Length];
			for (int i = 0; i < values.Length; i++) {
				values3[i] = new Vector3(values[i],0,0);
			}
			return ActivateNewZTween(values3,timeLength,isAutoPlay,false,false,GetZTween());
		}

		/// <summary>
		/// Simple movement z tween at 'values' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="values">Values source.</param>
		/// <param name="timeLength">Estimated time needed takes from 'values[0]' to 'values[values.Length -1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> movement motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween ValuesFromTo(Vector2[] values,float timeLength,bool isAutoPlay = true){
			// Each Vector2 is widened with z at zero to match the shared Vector3 path format.
			Vector3[] values3 = new Vector3[values.Length];
			for (int i = 0; i < values.Length; i++) {
				values3[i] = new Vector3(values[i].x,values[i].y,0);
			}
			return ActivateNewZTween(values3,timeLength,isAutoPlay,true,false,GetZTween());
		}

		/// <summary>
		/// Simple movement z tween at 'values' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="values">Values source.</param>
		/// <param name="timeLength">Estimated time needed takes from 'values[0]' to 'values[values.Length -1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> movement motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween ValuesFromTo(Vector3[] values,float timeLength,bool isAutoPlay = true){
			return ActivateNewZTween(values,timeLength,isAutoPlay,false,true,GetZTween());
		}
		
		/// <summary>
		/// Simple Sprite Renderer Alpha Cross Fade from 'from' alpha to 'to' alpha while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="spriteRenderer">Which Sprite Renderer will be change.</param>
		/// <param name="from">Start alpha value.</param>
		/// <param name="to">End alpha value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'from' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> cross fade motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween SpriteRendererAlphaCrossFade(SpriteRenderer spriteRenderer,float from,float to,float timeLength,bool isAutoPlay=true){
			// Only alpha is tweened here, carried in x. The sprite's colour channels are left to
			// the tween.
			return ActivateNewZTween(spriteRenderer,new Vector3(from,0,0),new Vector3(to,0,0),timeLength,isAutoPlay,false,false,GetZTween(),ZTweenActionType.ALPHA_SPRITE);
		}

		/// <summary>
		/// Simple Sprite Renderer Alpha Cross Fade from 'spriteRenderer.color.a' alpha to 'to' alpha while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="spriteRenderer">Which Sprite Renderer will be change.</param>
		/// <param name="to">End alpha value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'spriteRenderer.color.a' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> cross fade motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween SpriteRendererAlphaCrossFadeTo(SpriteRenderer spriteRenderer,float to,float timeLength,bool isAutoPlay=true){
			// The current alpha is read before a slot is taken. A null spriteRenderer therefore
			// throws without claiming a slot.
			return ActivateNewZTween(spriteRenderer,new Vector3(spriteRenderer.color.a,0,0),new Vector3(to,0,0),timeLength,isAutoPlay,false,false,GetZTween(),ZTweenActionType.ALPHA_SPRITE);
		}

		/// <summary>
		/// Simple Sprite Renderer Alpha Cross Fade from 'values' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="spriteRenderer">Which Sprite Renderer will be change.</param>
		/// <param name="values">Alpha values array.</param>
		/// <param name="timeLength">Estimated time needed takes from 'values[0]' to 'values[values.Length -1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> cross fade motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween SpriteRendererAlphaCrossFadeInValues(SpriteRenderer spriteRenderer,float[] values,float timeLength,bool isAutoPlay=true){
			// Each alpha becomes the x of a Vector3.
			Vector3[] values3 = new Vector3[values.Length];
			for (int i = 0; i < values.Length; i++)
				values3[i] = new Vector3(values[i],0,0);

			return ActivateNewZTween(spriteRenderer,values3,timeLength,isAutoPlay,false,false,GetZTween(),ZTweenActionType.ALPHA_SPRITE);
		}
		
		/// <summary>
		/// Simple Sprite Renderer Color Cross Fade from 'from' color to 'to' color while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="spriteRenderer">Which Sprite Renderer will be change.</param>
		/// <param name="from">Start color value.</param>
		/// <param name="to">End color value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'from' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> cross fade motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween SpriteRendererColorCrossFade(SpriteRenderer spriteRenderer,Color from,Color to,float timeLength,bool isAutoPlay=true){
			// Only r, g and b of the two colours are passed. The alpha of from and to is not
			// carried into the tween.
			return ActivateNewZTween(spriteRenderer,new Vector3(from.r,from.g,from.b),new Vector3(to.r,to.g,to.b),timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.COLOR_SPRITE);
		}

		
		/// <summary>
		/// Simple Sprite Renderer Color Cross Fade from 'from' color to 'to' color while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="spriteRenderer">Which Sprite Renderer will be change.</param>
		/// <param name="to">End color value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'spriteRenderer.color' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> cross fade motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween SpriteRendererColorCrossFadeTo(SpriteRenderer spriteRenderer,Color to,float timeLength,bool isAutoPlay=true){
			// The start colour is the renderer's current r, g and b. Its alpha is not passed.
			return ActivateNewZTween(spriteRenderer,new Vector3(spriteRenderer.color.r,spriteRenderer.color.g,spriteRenderer.color.b),new Vector3(to.r,to.g,to.b),timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.COLOR_SPRITE);
		}

		
		/// <summary>
		/// Simple Sprite Renderer Color Cross Fade from 'values' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="spriteRenderer">Which Sprite Renderer will be change.</param>
		/// <param name="values">Color values array.</param>
		/// <param name="timeLength">Estimated time needed takes from 'values[0]' to 'values[values.Length -1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> cross fade motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween SpriteRendererColorCrossFadeInValues(SpriteRenderer spriteRenderer,Color[] values,float timeLength,bool isAutoPlay=true){
			// Each colour keeps only r, g and b. The alpha channel of the array entries is
			// dropped.
			Vector3[] values3 = new Vector3[values.Length];
			for (int i = 0; i < values.Length; i++)
				values3[i] = new Vector3(values[i].r,values[i].g,values[i].b);

			return ActivateNewZTween(spriteRenderer,values3,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.COLOR_SPRITE);
		}


		/// <summary>
		/// Simple Rect Transform anchored position from 'from' to 'to' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="rectTransform">Which Rect Transform will be change.</param>
		/// <param name="from">Start anchored position.</param>
		/// <param name="to">End anchored position.</param>
		/// <param name="timeLength">Estimated time needed takes from 'from' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> move anchored position motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween MoveAnchoredPosition(RectTransform rectTransform,Vector2 from,Vector2 to,float timeLength,bool isAutoPlay = true){
			// The anchored position is two-dimensional, so z is zero and isUseVector2 is true.
			return ActivateNewZTween(rectTransform,new Vector3(from.x,from.y,0),new Vector3(to.x,to.y,0),timeLength,isAutoPlay,true,false,GetZTween(),ZTweenActionType.TRANSFORM_ANCHORED_POSITION);
		}

		/// <summary>
		/// Simple Rect Transform anchored position from 'rectTransform.anchoredPosition' to 'to' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="rectTransform">Which Rect Transform will be change.</param>
		/// <param name="to">End anchored position.</param>
		/// <param name="timeLength">Estimated time needed takes from 'rectTransform.anchoredPosition' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> move anchored position motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween MoveAnchoredPositionTo(RectTransform rectTransform,Vector2 to,float timeLength,bool isAutoPlay = true){
			// The start is the anchoredPosition at call time.
			return ActivateNewZTween(rectTransform,new Vector3(rectTransform.anchoredPosition.x,rectTransform.anchoredPosition.y,0),new Vector3(to.x,to.y,0),timeLength,isAutoPlay,true,false,GetZTween(),ZTweenActionType.TRANSFORM_ANCHORED_POSITION);
		}
		
		/// <summary>
		/// Simple Rect Transform anchored position from 'paths' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="rectTransform">Which Rect Transform will be change.</param>
		/// <param name="paths">Rect Transform's anchored position paths values array.</param>
		/// <param name="timeLength">Estimated time needed takes from 'rectTransform.anchoredPosition' to 'paths[paths.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> move anchored position motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween MoveAnchoredPositionInPaths(RectTransform rectTransform,Vector2[] paths,float timeLength,bool isAutoPlay = true){
			// Each path point is widened with z at zero to fit the shared Vector3 path format.
			Vector3[] values3 = new Vector3[paths.Length];
			for (int i = 0; i < paths.Length; i++) {
				values3[i] = new Vector3(paths[i].x,paths[i].y,0);
			}
			return ActivateNewZTween(rectTransform,values3,timeLength,isAutoPlay,true,false,GetZTween(),ZTweenActionType.TRANSFORM_ANCHORED_POSITION);
		}

		/// <summary>
		/// Simple Rect Transform anchored position 3D from 'from' to 'to' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="rectTransform">Which Rect Transform will be change.</param>
		/// <param name="from">Start anchored position 3D.</param>
		/// <param name="to">End anchored position 3D.</param>
		/// <param name="timeLength">Estimated time needed takes from 'from' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> move anchored position 3D motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween MoveAnchoredPosition3D(RectTransform rectTransform,Vector3 from,Vector3 to,float timeLength,bool isAutoPlay = true){
			// This version tweens anchoredPosition3D, so all three components are used.
			return ActivateNewZTween(rectTransform,from,to,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ANCHORED_POSITION_3D);
		}
		
		/// <summary>
		/// Simple Rect Transform anchored position 3D from 'rectTransform.anchoredPosition' to 'to' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="rectTransform">Which Rect Transform will be change.</param>
		/// <param name="to">End anchored position 3D.</param>
		/// <param name="timeLength">Estimated time needed takes from 'rectTransform.anchoredPosition' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> move anchored position 3D motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween MoveAnchoredPosition3DTo(RectTransform rectTransform,Vector3 to,float timeLength,bool isAutoPlay = true){
			// The start is the full anchoredPosition3D at call time, including z.
			return ActivateNewZTween(rectTransform,rectTransform.anchoredPosition3D,to,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ANCHORED_POSITION_3D);
		}
		
		/// <summary>
		/// Simple Rect Transform anchored position 3D from 'paths' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="rectTransform">Which Rect Transform will be change.</param>
		/// <param name="paths">Rect Transform's anchored position 3D paths values array.</param>
		/// <param name="timeLength">Estimated time needed takes from 'rectTransform.anchoredPosition3D' to 'paths[paths.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> move anchored position 3D motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween MoveAnchoredPosition3DInPaths(RectTransform rectTransform,Vector3[] paths,float timeLength,bool isAutoPlay = true){
			return ActivateNewZTween(rectTransform,paths,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.TRANSFORM_ANCHORED_POSITION_3D);
		}
		
		/// <summary>
		/// Simple UI Graphic's alpha cross fade from 'from' alpha to 'to' alpha while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="graphic">Which UI Graphic will be change.</param>
		/// <param name="from">Start alpha value.</param>
		/// <param name="to">End alpha value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'from' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> cross fade motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween UIAlphaCrossFade(Graphic graphic,float from,float to,float timeLength,bool isAutoPlay=true){
			// A UI Graphic's alpha is carried in x, the same way as the sprite alpha fade.
			return ActivateNewZTween(graphic,new Vector3(from,0,0),new Vector3(to,0,0),timeLength,isAutoPlay,false,false,GetZTween(),ZTweenActionType.ALPHA_UI);
		}
		
		/// <summary>
		/// Simple UI Graphic's alpha cross fade to 'to' alpha with 'graphic.color.a' start value while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="graphic">Which UI Graphic will be change.</param>
		/// <param name="to">End alpha value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'graphic.color.a' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> cross fade motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween UIAlphaCrossFadeTo(Graphic graphic,float to,float timeLength,bool isAutoPlay=true){
			// The current graphic alpha is read when the call is made.
			return ActivateNewZTween(graphic,new Vector3(graphic.color.a,0,0),new Vector3(to,0,0),timeLength,isAutoPlay,false,false,GetZTween(),ZTweenActionType.ALPHA_UI);
		}

		/// <summary>
		/// Simple UI Graphic's alpha cross fade from 'values' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="graphic">Which UI Graphic will be change.</param>
		/// <param name="values">Alpha values array.</param>
		/// <param name="timeLength">Estimated time needed takes from 'values[0]' to 'values[values.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> cross fade motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween UIAlphaCrossFadeInValues(Graphic graphic,float[] values,float timeLength,bool isAutoPlay=true){
			// Each alpha becomes the x of a Vector3.
			Vector3[] values3 = new Vector3[values.Length];
			for (int i = 0; i < values.Length; i++)
				values3[i] = new Vector3(values[i],0,0);

			return ActivateNewZTween(graphic,values3,timeLength,isAutoPlay,false,false,GetZTween(),ZTweenActionType.ALPHA_UI);
		}
		
		/// <summary>
		/// Simple UI Graphic's color cross fade from 'from' color to 'to' color while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="graphic">Which UI Graphic will be change.</param>
		/// <param name="from">Start color value.</param>
		/// <param name="to">End color value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'from' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> cross fade motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween UIColorCrossFade(Graphic graphic,Color from,Color to,float timeLength,bool isAutoPlay=true){
			// Only r, g and b are passed, so the alpha of from and to does not take part.
			return ActivateNewZTween(graphic,new Vector3(from.r,from.g,from.b),new Vector3(to.r,to.g,to.b),timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.COLOR_UI);
		}

		/// <summary>
		/// Simple UI Graphic's color cross fade from 'graphic.color' to 'to' color while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="graphic">Which UI Graphic will be change.</param>
		/// <param name="to">End color value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'graphic.color' to 'to'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> cross fade motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween UIColorCrossFadeTo(Graphic graphic,Color to,float timeLength,bool isAutoPlay=true){
			// The start is the graphic's current r, g and b.
			return ActivateNewZTween(graphic,new Vector3(graphic.color.r,graphic.color.g,graphic.color.b),new Vector3(to.r,to.g,to.b),timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.COLOR_UI);
		}

		/// <summary>
		/// Simple UI Graphic's color cross fade from 'values' while 'timeLength'.
		/// </summary>
		/// <returns>The z tween to used to dispose or editing.</returns>
		/// <param name="graphic">Which UI Graphic will be change.</param>
		/// <param name="values">Color values array.</param>
		/// <param name="timeLength">Estimated time needed takes from 'values[0]' to 'values[values.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> cross fade motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		public static ZTween UIColorCrossFadeInValues(Graphic graphic,Color[] values,float timeLength,bool isAutoPlay=true){
			// Only r, g and b of each colour are kept.
			Vector3[] values3 = new Vector3[values.Length];
			for (int i = 0; i < values.Length; i++)
				values3[i] = new Vector3(values[i].r,values[i].g,values[i].b);

			return ActivateNewZTween(graphic,values3,timeLength,isAutoPlay,false,true,GetZTween(),ZTweenActionType.COLOR_UI);
		}

		#endregion

		#region ActivateNewZTween

		/// <summary>
		///  Internal method to activate new ZTween.
		/// </summary>
		/// <param name="valueFrom">Start value.</param>
		/// <param name="valueTo">End value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFrom' to 'valueTo'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> the motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		/// <param name="isUseVector2">If set to <c>true</c> is use vector 2.</param>
		/// <param name="isUseVector3">If set to <c>true</c> is use vector 3.</param>
		/// <param name="zTween">Z tween.</param>
		/// <param name="actionType">Action type.</param>
		private static ZTween ActivateNewZTween(Vector3 valueFrom,Vector3 valueTo,float timeLength,bool isAutoPlay, bool isUseVector2, bool isUseVector3, ZTween zTween, ZTweenActionType actionType = ZTweenActionType.NONE){
			// A null slot means the pool was full. Null is returned without initializing anything,
			// and the caller must check for it.
			if(zTween==null)
				return null;
			// Initialize returns the same tween, so Play can be chained onto it. Without auto-play
			// the tween is set up but waits for Play or Restart.
			if(isAutoPlay)
				return zTween.Initialize(valueFrom,valueTo,timeLength,isUseVector2,isUseVector3,actionType).Play();
			else
				return zTween.Initialize(valueFrom,valueTo,timeLength,isUseVector2,isUseVector3,actionType);
		}
		
		/// <summary>
		/// Internal method to activate new ZTween.
		/// </summary>
		/// <param name="valueFromTo">Value from values array.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFromTo[0]' to 'valueFromTo[valueFromTo.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> the motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		/// <param name="isUseVector2">If set to <c>true</c> is use vector 2.</param>
		/// <param name="isUseVector3">If set to <c>true</c> is use vector 3.</param>
		/// <param name="zTween">Z tween.</param>
		/// <param name="actionType">Action type.</param>
		private static ZTween ActivateNewZTween(Vector3[] valueFromTo,float timeLength,bool isAutoPlay, bool isUseVector2, bool isUseVector3, ZTween zTween, ZTweenActionType actionType = ZTweenActionType.NONE){
			// A full pool gives a null slot, which is returned unchanged.
			if(zTween==null)
				return null;
			// The whole path is handed to the tween in one call. Play only starts it when
			// isAutoPlay is set.
			if(isAutoPlay)
				return zTween.Initialize(valueFromTo,timeLength,isUseVector2,isUseVector3,actionType).Play();
			else
				return zTween.Initialize(valueFromTo,timeLength,isUseVector2,isUseVector3,actionType);
		}

		/// <summary>
		/// Internal method to activate new ZTween.
		/// </summary>
		/// <param name="audioSource">Which audio source will be change.</param>
		/// <param name="valueFrom">Start value.</param>
		/// <param name="valueTo">End value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFrom' to 'valueTo'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> the motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		/// <param name="isUseVector2">If set to <c>true</c> is use vector 2.</param>
		/// <param name="isUseVector3">If set to <c>true</c> is use vector 3.</param>
		/// <param name="zTween">Z tween.</param>
		/// <param name="actionType">Action type.</param>
		private static ZTween ActivateNewZTween(AudioSource audioSource,Vector3 valueFrom,Vector3 valueTo,float timeLength,bool isAutoPlay, bool isUseVector2, bool isUseVector3, ZTween zTween, ZTweenActionType actionType = ZTweenActionType.NONE){
			// Same null rule as the other overloads: a full pool gives null back to the caller.
			if(zTween==null)
				return null;
			// The audio source is handed to the tween together with the values, so the tween can
			// write the volume on each update.
			if(isAutoPlay)
				return zTween.Initialize(audioSource,valueFrom,valueTo,timeLength,isUseVector2,isUseVector3,actionType).Play();
			else
				return zTween.Initialize(audioSource,valueFrom,valueTo,timeLength,isUseVector2,isUseVector3,actionType);
		}
		
		/// <summary>
		/// Internal method to activate new ZTween.
		/// </summary>
		/// <param name="audioSource">Which audio source will be change.</param>
		/// <param name="valueFromTo">Value from values array.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFromTo[0]' to 'valueFromTo[valueFromTo.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> the motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		/// <param name="isUseVector2">If set to <c>true</c> is use vector 2.</param>
		/// <param name="isUseVector3">If set to <c>true</c> is use vector 3.</param>
		/// <param name="zTween">Z tween.</param>
		/// <param name="actionType">Action type.</param>
		private static ZTween ActivateNewZTween(AudioSource audioSource,Vector3[] valueFromTo,float timeLength,bool isAutoPlay, bool isUseVector2, bool isUseVector3, ZTween zTween, ZTweenActionType actionType = ZTweenActionType.NONE){
			// A null slot is returned without touching the audio source.
			if(zTween==null)
				return null;
			// The path overload for audio follows the same auto-play rule as the others.
			if(isAutoPlay)
				return zTween.Initialize(audioSource,valueFromTo,timeLength,isUseVector2,isUseVector3,actionType).Play();
			else
				return zTween.Initialize(audioSource,valueFromTo,timeLength,isUseVector2,isUseVector3,actionType);
		}
		
		/// <summary>
		/// Internal method to activate new ZTween.
		/// </summary>
		/// <param name="transform">Which transform will be change.</param>
		/// <param name="valueFrom">Start value.</param>
		/// <param name="valueTo">End value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFrom' to 'valueTo'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> the motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		/// <param name="isUseVector2">If set to <c>true</c> is use vector 2.</param>
		/// <param name="isUseVector3">If set to <c>true</c> is use vector 3.</param>
		/// <param name="zTween">Z tween.</param>
		/// <param name="actionType">Action type.</param>
		private static ZTween ActivateNewZTween(Transform transform,Vector3 valueFrom,Vector3 valueTo,float timeLength,bool isAutoPlay, bool isUseVector2, bool isUseVector3, ZTween zTween, ZTweenActionType actionType = ZTweenActionType.NONE){
			// A null slot is returned before the transform is handed to anything.
			if(zTween==null)
				return null;
			// The action type picks which transform property the tween writes, such as position,
			// rotation or scale.
			if(isAutoPlay)
				return zTween.Initialize(transform,valueFrom,valueTo,timeLength,isUseVector2,isUseVector3,actionType).Play();
			else
				return zTween.Initialize(transform,valueFrom,valueTo,timeLength,isUseVector2,isUseVector3,actionType);
		}
		
		/// <summary>
		/// Internal method to activate new ZTween.
		/// </summary>
		/// <param name="transform">Which transform will be change.</param>
		/// <param name="valueFromTo">Value from values array.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFromTo[0]' to 'valueFromTo[valueFromTo.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> the motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		/// <param name="isUseVector2">If set to <c>true</c> is use vector 2.</param>
		/// <param name="isUseVector3">If set to <c>true</c> is use vector 3.</param>
		/// <param name="zTween">Z tween.</param>
		/// <param name="actionType">Action type.</param>
		private static ZTween ActivateNewZTween(Transform transform,Vector3[] valueFromTo,float timeLength,bool isAutoPlay, bool isUseVector2, bool isUseVector3, ZTween zTween, ZTweenActionType actionType = ZTweenActionType.NONE){
			// A full pool yields null here as in every overload.
			if(zTween==null)
				return null;
			// The path is handed over as given; this method neither copies nor checks it.
			if(isAutoPlay)
				return zTween.Initialize(transform,valueFromTo,timeLength,isUseVector2,isUseVector3,actionType).Play();
			else
				return zTween.Initialize(transform,valueFromTo,timeLength,isUseVector2,isUseVector3,actionType);
		}

		/// <summary>
		/// Internal method to activate new ZTween.
		/// </summary>
		/// <param name="spriteRenderer">Which alpha or color sprite will be change.</param>
		/// <param name="valueFrom">Start value.</param>
		/// <param name="valueTo">End value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFrom' to 'valueTo'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> the motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		/// <param name="isUseVector2">If set to <c>true</c> is use vector 2.</param>
		/// <param name="isUseVector3">If set to <c>true</c> is use vector 3.</param>
		/// <param name="zTween">Z tween.</param>
		/// <param name="actionType">Action type.</param>
		private static ZTween ActivateNewZTween(SpriteRenderer spriteRenderer,Vector3 valueFrom,Vector3 valueTo,float timeLength,bool isAutoPlay, bool isUseVector2, bool isUseVector3, ZTween zTween, ZTweenActionType actionType = ZTweenActionType.NONE){
			// A null slot leaves the sprite renderer untouched.
			if(zTween==null)
				return null;
			// The action type selects whether alpha or colour of the sprite is written.
			if(isAutoPlay)
				return zTween.Initialize(spriteRenderer,valueFrom,valueTo,timeLength,isUseVector2,isUseVector3,actionType).Play();
			else
				return zTween.Initialize(spriteRenderer,valueFrom,valueTo,timeLength,isUseVector2,isUseVector3,actionType);
		}
		
		/// <summary>
		/// Internal method to activate new ZTween.
		/// </summary>
		/// <param name="spriteRenderer">Which alpha or color sprite will be change.</param>
		/// <param name="valueFromTo">Value from values array.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFromTo[0]' to 'valueFromTo[valueFromTo.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> the motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		/// <param name="isUseVector2">If set to <c>true</c> is use vector 2.</param>
		/// <param name="isUseVector3">If set to <c>true</c> is use vector 3.</param>
		/// <param name="zTween">Z tween.</param>
		/// <param name="actionType">Action type.</param>
		private static ZTween ActivateNewZTween(SpriteRenderer spriteRenderer,Vector3[] valueFromTo,float timeLength,bool isAutoPlay, bool isUseVector2, bool isUseVector3, ZTween zTween, ZTweenActionType actionType = ZTweenActionType.NONE){
			// A full pool gives null back to the caller.
			if(zTween==null)
				return null;
			// This path overload is shared by both the alpha and colour sprite fades.
			if(isAutoPlay)
				return zTween.Initialize(spriteRenderer,valueFromTo,timeLength,isUseVector2,isUseVector3,actionType).Play();
			else
				return zTween.Initialize(spriteRenderer,valueFromTo,timeLength,isUseVector2,isUseVector3,actionType);
		}

		/// <summary>
		/// Internal method to activate new ZTween.
		/// </summary>
		/// <param name="rectTransform">Which 3D anchored position or anchored position will be change.</param>
		/// <param name="valueFrom">Start value.</param>
		/// <param name="valueTo">End value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFrom' to 'valueTo'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> the motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		/// <param name="isUseVector2">If set to <c>true</c> is use vector 2.</param>
		/// <param name="isUseVector3">If set to <c>true</c> is use vector 3.</param>
		/// <param name="zTween">Z tween.</param>
		/// <param name="actionType">Action type.</param>
		private static ZTween ActivateNewZTween(RectTransform rectTransform,Vector3 valueFrom,Vector3 valueTo,float timeLength,bool isAutoPlay, bool isUseVector2, bool isUseVector3, ZTween zTween, ZTweenActionType actionType = ZTweenActionType.NONE){
			// A null slot leaves the rect transform untouched.
			if(zTween==null)
				return null;
			// The action type selects whether the 2D or 3D anchored position is written.
			if(isAutoPlay)
				return zTween.Initialize(rectTransform,valueFrom,valueTo,timeLength,isUseVector2,isUseVector3,actionType).Play();
			else
				return zTween.Initialize(rectTransform,valueFrom,valueTo,timeLength,isUseVector2,isUseVector3,actionType);
		}
		
		/// <summary>
		/// Internal method to activate new ZTween.
		/// </summary>
		/// <param name="rectTransform">Which 3D anchored position or anchored position will be change.</param>
		/// <param name="valueFromTo">Value from values array.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFromTo[0]' to 'valueFromTo[valueFromTo.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> the motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		/// <param name="isUseVector2">If set to <c>true</c> is use vector 2.</param>
		/// <param name="isUseVector3">If set to <c>true</c> is use vector 3.</param>
		/// <param name="zTween">Z tween.</param>
		/// <param name="actionType">Action type.</param>
		private static ZTween ActivateNewZTween(RectTransform rectTransform,Vector3[] valueFromTo,float timeLength,bool isAutoPlay, bool isUseVector2, bool isUseVector3, ZTween zTween, ZTweenActionType actionType = ZTweenActionType.NONE){
			// A full pool gives null back to the caller.
			if(zTween==null)
				return null;
			// This overload is shared by the 2D and 3D anchored-position path tweens.
			if(isAutoPlay)
				return zTween.Initialize(rectTransform,valueFromTo,timeLength,isUseVector2,isUseVector3,actionType).Play();
			else
				return zTween.Initialize(rectTransform,valueFromTo,timeLength,isUseVector2,isUseVector3,actionType);
		}

		/// <summary>
		/// Internal method to activate new ZTween.
		/// </summary>
		/// <param name="graphic">Which UI graphic will be change.</param>
		/// <param name="valueFrom">Start value.</param>
		/// <param name="valueTo">End value.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFrom' to 'valueTo'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> the motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		/// <param name="isUseVector2">If set to <c>true</c> is use vector 2.</param>
		/// <param name="isUseVector3">If set to <c>true</c> is use vector 3.</param>
		/// <param name="zTween">Z tween.</param>
		/// <param name="actionType">Action type.</param>
		private static ZTween ActivateNewZTween(Graphic graphic,Vector3 valueFrom,Vector3 valueTo,float timeLength,bool isAutoPlay, bool isUseVector2, bool isUseVector3, ZTween zTween, ZTweenActionType actionType = ZTweenActionType.NONE){
			// A null slot leaves the graphic untouched.
			if(zTween==null)
				return null;
			// The action type selects whether alpha or colour of the graphic is written.
			if(isAutoPlay)
				return zTween.Initialize(graphic,valueFrom,valueTo,timeLength,isUseVector2,isUseVector3,actionType).Play();
			else
				return zTween.Initialize(graphic,valueFrom,valueTo,timeLength,isUseVector2,isUseVector3,actionType);
		}
		
		/// <summary>
		/// Internal method to activate new ZTween.
		/// </summary>
		/// <param name="graphic">Which UI graphic will be change.</param>
		/// <param name="valueFromTo">Value from values array.</param>
		/// <param name="timeLength">Estimated time needed takes from 'valueFromTo[0]' to 'valueFromTo[valueFromTo.Length-1]'.</param>
		/// <param name="isAutoPlay">If set to <c>true</c> the motion will be set in, otherwise use ZTween.Play(Vector3); or ZTween.Restart(); to start.</param>
		/// <param name="isUseVector2">If set to <c>true</c> is use vector 2.</param>
		/// <param name="isUseVector3">If set to <c>true</c> is use vector 3.</param>
		/// <param name="zTween">Z tween.</param>
		/// <param name="actionType">Action type.</param>
		private static ZTween ActivateNewZTween(Graphic graphic,Vector3[] valueFromTo,float timeLength,bool isAutoPlay, bool isUseVector2, bool isUseVector3, ZTween zTween, ZTweenActionType actionType = ZTweenActionType.NONE){
			// A full pool gives null back to the caller.
			if(zTween==null)
				return null;
			// This overload is shared by the UI alpha and colour path fades.
			if(isAutoPlay)
				return zTween.Initialize(graphic,valueFromTo,timeLength,isUseVector2,isUseVector3,actionType).Play();
			else
				return zTween.Initialize(graphic,valueFromTo,timeLength,isUseVector2,isUseVector3,actionType);
		}

		#endregion
	}
}
