/*
 * Streams level pieces in and out around a moving target along x. Pieces are pooled through
 * ObjectRecycler, and ReloadLevel must run first. ReloadLevel sets the level data and primes the
 * factory. Reset, also reached through the Target setter, frees every shown piece and rebuilds
 * those inside the buffer starting from index 0. After StartTrace, a job runs every 0.05 s: it
 * first drops pieces whose right edge has passed the buffer's left edge, then creates new pieces
 * in index order until one falls outside the buffer. The level's subcomponents are walked in index
 * order, and that order is assumed to follow x.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Garlalor.Utils;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public class LevelComponentManager
    {
        /// <summary>
        /// A static x shift shared by every instance. It is added to each subcomponent's x both
        /// when placing the piece and in the bound tests.
        /// </summary>
        public static float LevelOffset{ get; set; }
                
        ILevel _currentLevelData;
        SceneConfig _currentScene;
        /// <summary>
        /// Holds pieces in creation order. FreeAll releases them from the front.
        /// </summary>
        LinkedList<LevelComponentConfig> _currentShownLevelComponents;
        /// <summary>
        /// A reusable scratch list, because entries cannot be removed from the linked list while it
        /// is being enumerated.
        /// </summary>
        List<LevelComponentConfig> _toBeRemoved;
        /// <summary>
        /// The index of the next subcomponent to consider. Incremental generation continues from
        /// this value, and Reset sets it back to 0.
        /// </summary>
        int  _nextGenerateComponentIndex;
        Transform _target;
        public Job _traceTargetJob;
        float _bufferHalfSize; // x buffer size to left and right
        LevelComponentFactory _componentFactory;
        
        public Transform Target{
            get{
                return _target;
            }
            set{
                _target = value;
                // Setting the target rebuilds the shown pieces at its position. This calls
                // _currentLevelData.ResetLevel, so ReloadLevel must come first, and the value must
                // not be null.
                Reset(_target.transform.position);
            }
        }
        
        public int CurrentShownLevelComponentCount
        {
            get
            {
                return _currentShownLevelComponents.Count;
            }
        }
        
        Vector3 TargetPosition{
            get{
                // Falls back to the origin when no target is set. This is what ReloadLevel uses
                // before a target has been assigned.
                return _target == null? Vector3.zero : _target.position;
            }
        }
        
        public LevelComponentManager (float bufferHalfSize)
        {
            _bufferHalfSize = bufferHalfSize;
            _currentShownLevelComponents = new LinkedList<LevelComponentConfig>();
            _toBeRemoved = new List<LevelComponentConfig>();
            // The job is only created here; StartTrace runs it. Each tick reads Target.position,
            // so a target must be set before tracing starts.
            _traceTargetJob = Job.Make(TraceTargetCoroutine(), false);
            if(Application.isPlaying && Application.isEditor){
                AutoMonoSingleton<UnityRuntime>.Instance.OnUnityDrawGizmos += new Action(Instance_OnUnityDrawGizmos);
            }
            _componentFactory = new LevelComponentFactory();
        }
        
        public void StartTrace(){
            _traceTargetJob.Start();
        }
        
        public void StopTrace(){
            _traceTargetJob.Kill();
        }
        
        void Instance_OnUnityDrawGizmos ()
        {
            Gizmos.DrawWireCube(TargetPosition, new Vector3(_bufferHalfSize*2, 10));
        }
        
        IEnumerator TraceTargetCoroutine(){
            while(true){
                Update(Target.position);
                yield return new WaitForSeconds(0.05f);
            }
        }
        
        /// <summary>
        /// Removing first keeps the list limited to live pieces before new ones are appended to its
        /// end.
        /// </summary>
        void Update(Vector3 anchorPosition){
            RemoveLevelComponentsOffBuffer(anchorPosition);
            GenerateLevelComponentsWithinBuffer(anchorPosition);
        }
        
        public void ReloadLevel(ILevel levelData, bool loadAll = false){
            _currentLevelData = levelData;
            _currentScene = levelData.Scene;
            float cachedBufferHalfSize = _bufferHalfSize;
            // Only finite levels honour loadAll. Infinite levels always use the normal buffer.
            if(levelData is FiniteLevel){
                _componentFactory.ReloadSceneByFiniteLevel(_currentScene, levelData as FiniteLevel);
                if(loadAll){
                    // With an infinite half size, both bound tests pass for every x. Reset then
                    // creates pieces until the level reports its ending point.
                    _bufferHalfSize = float.PositiveInfinity;
                }
            }else{
                _componentFactory.ReloadSceneForInfiniteLevel(_currentScene);
            }
            Reset(TargetPosition);
            // The saved half size is restored so that traced updates use the normal buffer again.
            _bufferHalfSize = cachedBufferHalfSize;
        }
        
        public void Reset(Vector3 anchorPosition){
            FreeAll();
            _currentLevelData.ResetLevel(anchorPosition.x);
            // The list is already empty after FreeAll. Clear just restates that.
            _currentShownLevelComponents.Clear();
            GenerateAllLevelComponentsInBuffer(anchorPosition);
        }
        
        public void DestroyAll(){
            _componentFactory.DestroyAllObjects();
        }
        
        public void FreeAll(){
            while(_currentShownLevelComponents.Count > 0){
                FreePeekLevelComponent();
            }
        }
        
        /// <summary>
        /// This is a full rebuild starting from index 0. Pieces wholly left of the buffer are
        /// skipped, but the index still advances past them. The loop stops at the first piece whose
        /// left edge is beyond the right bound, or at the level's ending point. A factory miss is
        /// skipped without logging.
        /// </summary>
        void GenerateAllLevelComponentsInBuffer(Vector3 anchorPosition)
        {
            _nextGenerateComponentIndex = 0;
            while(true){
                Subcomponent subcomponent = NextLevelComponent();
                if(subcomponent != null){
                    if(IsSubcomponentWithinRightBound(subcomponent, anchorPosition)){
                        if(IsSubcomponentWithinBuffer(subcomponent, anchorPosition)){
                            LevelComponentConfig newComponent = _componentFactory.Create(subcomponent.ID, subcomponent.Position + Vector3.right * LevelOffset, subcomponent.Rotation, subcomponent.Scale);
                            if(newComponent != null){
                                _currentShownLevelComponents.AddLast(newComponent);
                            }
                        }
                    }else{
                        break;
                    }
                    _nextGenerateComponentIndex++;
                }else{
                    break;
                }
            }
        }
        
        /// <summary>
        /// This continues from the current index. Unlike the full rebuild, it stops at the first
        /// piece that fails either bound.
        /// </summary>
        void GenerateLevelComponentsWithinBuffer(Vector3 anchorPosition)
        {
            int errorCount = 0;
            while(true){
                Subcomponent subcomponent = NextLevelComponent();
                if(subcomponent != null){
                    if(IsSubcomponentWithinBuffer(subcomponent, anchorPosition)){
                        LevelComponentConfig newComponent = _componentFactory.Create(subcomponent.ID, subcomponent.Position + Vector3.right * LevelOffset, subcomponent.Rotation, subcomponent.Scale);
                        if(newComponent != null){
                            _currentShownLevelComponents.AddLast(newComponent);
                        }else{
                            Debug.LogError("====couldn't find level component [" + subcomponent.ID + "]====");
                            errorCount++;
                            // After 11 factory misses in one call, the loop stops without
                            // advancing the index, so the same subcomponent is tried again on the
                            // next tick.
                            if(errorCount > 10)break;
                        }
                    }else{
                        break;
                    }
                    _nextGenerateComponentIndex++;
                }else{
                    break;
                }
            }
        }
        
        /// <summary>
        /// Only pieces entirely to the left are freed, meaning those whose right edge is less than
        /// anchor.x minus the half size. Pieces to the right are never removed here.
        /// </summary>
        void RemoveLevelComponentsOffBuffer(Vector3 anchorPosition)
        {
            foreach(var component in _currentShownLevelComponents){
                if(IsLevelComponentConfigOffBuffer(component, anchorPosition)){
                    _toBeRemoved.Add(component);
                }
            }
            
            foreach(var component in _toBeRemoved){
                ObjectRecycler.FreeObject(component.gameObject);
                _currentShownLevelComponents.Remove(component);
            }
            _toBeRemoved.Clear();
        }
        
        /// <summary>
        /// Assumes the list is not empty. FreeAll checks Count before each call.
        /// </summary>
        void FreePeekLevelComponent()
        {
            ObjectRecycler.FreeObject(_currentShownLevelComponents.First.Value.gameObject);
            _currentShownLevelComponents.RemoveFirst();
        }
        
        LevelComponentConfig PeekLevelComponent()
        {
            // Returns null when nothing is shown.
            return _currentShownLevelComponents.Count > 0? _currentShownLevelComponents.First.Value : null;
        }
        
        Subcomponent NextLevelComponent(){
            // Returns null once the level reports that the index has reached its ending point.
            // This is what ends both generate loops.
            if(!_currentLevelData.IsGettingEndingPoint(_nextGenerateComponentIndex)){
                return _currentLevelData.GetLevelComponent(_nextGenerateComponentIndex);
            }else{
                return null;
            }
        }
        
        bool IsLevelComponentConfigWithinBuffer(LevelComponentConfig componentConfig, Vector3 anchorPosition)
        {
            // Tests whether the piece's scaled extent overlaps the buffer. For example, with
            // anchor x at 100 and a half size of 20, the buffer is [80, 120]. A piece at 115 with
            // extents -10 and 10 spans [105, 125], and it counts as inside because 105 ≤ 120 and
            // 125 ≥ 80.
            return componentConfig.transform.position.x + componentConfig.GetMinX(componentConfig.transform.localScale) <= anchorPosition.x + _bufferHalfSize
                && componentConfig.transform.position.x + componentConfig.GetMaxX(componentConfig.transform.localScale) >= anchorPosition.x - _bufferHalfSize;
        }
        
        bool IsLevelComponentConfigOffBuffer(LevelComponentConfig componentConfig, Vector3 anchorPosition)
        {
            return componentConfig.transform.position.x + componentConfig.GetMaxX(componentConfig.transform.localScale) < anchorPosition.x - _bufferHalfSize;
        }
        
        bool IsSubcomponentWithinBuffer(Subcomponent subcomponent, Vector3 anchorPosition){
            return subcomponent.Position.x + LevelOffset + subcomponent.MinX <= anchorPosition.x + _bufferHalfSize
                && subcomponent.Position.x + LevelOffset + subcomponent.MaxX >= anchorPosition.x - _bufferHalfSize;
        }
        
        /// <summary>
        /// This checks only the left edge against the right bound. It lets the full rebuild skip
        /// pieces on the left without stopping.
        /// </summary>
        bool IsSubcomponentWithinRightBound(Subcomponent subcomponent, Vector3 anchorPosition){
            return subcomponent.Position.x + LevelOffset + subcomponent.MinX <= anchorPosition.x + _bufferHalfSize;
        }
    }
}
