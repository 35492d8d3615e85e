/*
 * Builds and owns the runtime pieces of one level around the player: ground streaming, the normal
 * parallax scene, an optional sky parallax scene, and level component streaming. Start points all
 * of these at the player and starts the tracing jobs. Stop resets the scene and kills the jobs. A
 * player respawn resets the ground and the component streaming at the new position.
 */
using Garlalor.Utils;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public class LevelNecessities
    {
        ILevel _level;
        Player _player;
        PlayerCamera _playerCamera;
        ParallaxScroller _parallaxScene;
        ParallaxScroller _skyParallaxScene;
        GroundManager _groudManager;
        LevelComponentManager _levelManager;
        
        public LevelComponentManager ComponentManager{
            get{
                return _levelManager;
            }
        }
        
        public GroundManager GroundManager{
            get{
                return _groudManager;
            }
        }
        
        public LevelNecessities(PlayerCamera playerCamera, Player player, ILevel level)
        {
            _level = level;
            _playerCamera = playerCamera;
            _player = player;
            // The player's spawn point is moved to the level's spawn point before anything else is
            // built.
            _player.SpawnPoint.position = (Vector3)_level.PlayerSpawnPoint;
            
            SceneConfig scene = level.Scene;
            // The ground buffer is 10 wider than the component buffer, so ground extends beyond
            // the streamed pieces on both sides.
            _groudManager = new GroundManager(scene.GroundPrefabs, scene.GroundWidth, GameConfig.LevelBufferSize + 10);
            _groudManager.Reset(Vector3.zero);
            
            GameObject parallax = GameObject.Instantiate(scene.ParallaxScenePrefab) as GameObject;
            parallax.transform.position = Vector3.zero;
            _parallaxScene = parallax.GetComponent<ParallaxScroller>();
            
            if(scene.SkyParallaxScenePrefab != null){
                GameObject skyParallax = GameObject.Instantiate(scene.SkyParallaxScenePrefab) as GameObject;
                // The sky scene starts hidden. ShowSkyParallax activates it.
                skyParallax.gameObject.SetActive(false);
                skyParallax.transform.position = Vector3.zero;
                _skyParallaxScene = skyParallax.GetComponent<ParallaxScroller>();
            }
            
            
            _levelManager = new LevelComponentManager(GameConfig.LevelBufferSize);
            // At this point there is no target, so the first build is anchored at the origin.
            // Start later sets the target, which rebuilds at the player's position.
            _levelManager.ReloadLevel(level);
            
            SubscribeEvents();
        }
        
        /// <summary>
        /// Switches the active background so that only one scene is visible, then resets the shown
        /// scene to the current target's position.
        /// </summary>
        public void ShowSkyParallax(){
            _parallaxScene.gameObject.SetActive(false);
            if(_skyParallaxScene != null){
                _skyParallaxScene.gameObject.SetActive(true);
                _skyParallaxScene.Reset();
            }
        }
        
        public void ShowNormalParallax(){
            if(_skyParallaxScene != null){
                _skyParallaxScene.gameObject.SetActive(false);
            }
            _parallaxScene.gameObject.SetActive(true);
            _parallaxScene.Reset();
        }
        
        public void Start(){
            _level.Scene.Dim();
            _player.PlayerCamera = _playerCamera;
            _playerCamera.TraceTarget = _player.transform;
            _groudManager.Target = _player.transform;
            // The Target setter rebuilds the streamed pieces around the player right away.
            _levelManager.Target = _player.transform;
            _parallaxScene.Target = _player.transform;
            if(_skyParallaxScene != null){
                _skyParallaxScene.Target = _player.transform;
            }
            _groudManager.TraceTargetJob.Start();
            _levelManager.StartTrace();
        }
        
        public void Stop(){
            _level.Scene.Reset();
            _groudManager.TraceTargetJob.Kill();
            _levelManager.StopTrace();
        }
        
        void SubscribeEvents(){
            // The handler is attached once in the constructor and moves both streamers to the
            // respawn position.
            _player.Model.OnRespawn += (position)=>{
                _groudManager.Reset(position);
                _levelManager.Reset(position);
            };
        }
        
    }
}
