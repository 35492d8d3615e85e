/*
 * Keeps a strip of ground tiles under a moving target by placing pooled tiles within a fixed
 * horizontal distance of it and freeing tiles that fall outside that distance. Tiles sit in a
 * linked list ordered left to right. A right cursor and a left cursor mark where the next tile on
 * each side goes. Reset rebuilds the strip around an anchor. After that, the tracing coroutine
 * trims and refills the strip around the target every 0.2 seconds. The coroutine is exposed as a
 * job and is not started here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Garlalor.Utils;

namespace Garlalor.WarriorMonk
{
	public class GroundManager
	{
		/// <summary>
		/// Half-width of the kept region along x; a tile stays while its x is within this distance
		/// of the anchor, ends included.
		/// </summary>
		private float _bufferHalfSize;
		private float _groundWidth;
		private Transform _target;
		private Vector3 _nextGeneratePositionRight;
		private Vector3 _nextGeneratePositionLeft;
		private LinkedList<GameObject> _grounds;
		private List<ObjectRecycler> _groundObjectPools;
		private GameObject _groundsContainer;
		
		public GroundManager(List<GameObject> groundPrefabs, float groundWidth, float bufferHalfSize)
		{
			_groundWidth = groundWidth;
			_bufferHalfSize = bufferHalfSize;
			
			_groundsContainer = new GameObject("Grounds");
			
			_groundObjectPools = new List<ObjectRecycler>();
			foreach (GameObject g in groundPrefabs)
			{
				// Each prefab gets its own recycler under the shared container, so picking a pool
				// at random also picks a prefab at random.
				_groundObjectPools.Add(new ObjectRecycler(g, 7, _groundsContainer));
			}
			
			_grounds = new LinkedList<GameObject>();
			
			TraceTargetJob = Job.Make(TraceTargetCoroutine(), false);
		}
		
		public bool Enabled
		{
			get
			{
				return _groundsContainer.activeSelf;
			}
			
			set
			{
				_groundsContainer.SetActive(value);
			}
		}
		
		public Transform Target
		{
			get
			{
				return _target;
			}
			
			set
			{
				// The assigned value must not be null, because its position is read at once to
				// rebuild the strip.
				_target = value;
				Reset(_target.transform.position);
			}
		}

		public Job TraceTargetJob { get; private set; }
		
		public void Reset(Vector3 anchorPosition)
		{
			// The list and every pool are emptied before the cursors are set, so no tile from an
			// earlier strip survives.
			_grounds.Clear();
			foreach (ObjectRecycler r in _groundObjectPools) {
				r.FreeAllObjects ();
			}
			_nextGeneratePositionRight = anchorPosition;
			_nextGeneratePositionRight.y = 0;
			_nextGeneratePositionRight.z = ObjectDepth.Ground;
			_nextGeneratePositionLeft = _nextGeneratePositionRight;
			// Example: anchor x 3, width 2, half-size 5 gives right tiles at 3, 5 and 7 (9 is past
			// 8) and left tiles at 1 and -1 (-3 is before -2).
			_nextGeneratePositionLeft.x -= _groundWidth;
			GenerateGroundsWithinBuffer(anchorPosition);
		}
		
		private IEnumerator TraceTargetCoroutine()
		{
			while (true) 
			{
				// A null target ends the coroutine instead of pausing it.
				if (Target == null)
					yield break;
				// Trimming runs before generating, so the cursors moved by the trim are refilled
				// on the same pass.
				RemoveGroundsOffBuffer(Target.position);
				GenerateGroundsWithinBuffer(Target.position);
				yield return new WaitForSeconds(.2f);
			}
		}
		
		private void GenerateGroundsWithinBuffer(Vector3 anchorPosition)
		{
			
			// Each side loops until its cursor leaves the buffer, so a large move of the anchor
			// adds several tiles in one call.
			while (IsPositionWithinBuffer(_nextGeneratePositionRight, anchorPosition))
			{
				GameObject ground = GetNextFreeGroundRamdomly();
				ground.collider.enabled = true;
				_grounds.AddLast(ground);
				ground.transform.position = _nextGeneratePositionRight;
				_nextGeneratePositionRight += Vector3.right * _groundWidth;
			}

			while (IsPositionWithinBuffer(_nextGeneratePositionLeft, anchorPosition))
			{
				GameObject ground = GetNextFreeGroundRamdomly();
				ground.collider.enabled = true;
				_grounds.AddFirst(ground);
				ground.transform.position = _nextGeneratePositionLeft;
				_nextGeneratePositionLeft += Vector3.left * _groundWidth;
			}
		}
		
		private void RemoveGroundsOffBuffer(Vector3 anchorPosition)
		{
			GameObject groundLast = _grounds.Count > 0 ? _grounds.Last.Value : null;
			// Only the ends are tested, because tiles are added at increasing x on the right and
			// decreasing x on the left, which keeps the list sorted.
			while (groundLast != null && !IsPositionWithinBuffer(groundLast.transform.position, anchorPosition)) 
			{
				// The cursor steps back onto the freed tile's spot, so the next generation places
				// a tile exactly there.
				_nextGeneratePositionRight = groundLast.transform.position;
				ObjectRecycler.FreeObject(groundLast);
				_grounds.RemoveLast();
				groundLast = _grounds.Count > 0 ? _grounds.Last.Value : null;
			}
			
			GameObject groundFirst = _grounds.Count > 0 ? _grounds.First.Value : null;
			while (groundFirst != null && !IsPositionWithinBuffer(groundFirst.transform.position, anchorPosition)) 
			{
				_nextGeneratePositionLeft = groundFirst.transform.position;
				ObjectRecycler.FreeObject(groundFirst);
				_grounds.RemoveFirst();
				groundFirst = _grounds.Count > 0 ? _grounds.First.Value : null;
			}
		}
		
		private GameObject GetNextFreeGroundRamdomly()
		{
			// Integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1;
			// at least one prefab must be supplied.
			return _groundObjectPools[UnityEngine.Random.Range(0, _groundObjectPools.Count)].GetNextFree(false);
		}
		
		private bool IsPositionWithinBuffer(Vector3 position, Vector3 anchorPosition)
		{
			return position.x >= anchorPosition.x - _bufferHalfSize && position.x <= anchorPosition.x + _bufferHalfSize;
		}
	}
}
