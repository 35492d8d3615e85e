/*
 * Bundles a scene's streamed ground and its parallax background for a player, without level
 * components. Enable and Disable toggle both together. Start points both at the player and starts
 * ground tracing, and Stop resets the scene and kills that job. A player respawn resets the ground
 * at the new position.
 */
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using UnityEngine;

public class ScenePackage{
    SceneConfig _scene;
    ParallaxScroller _parallaxScene;
    GroundManager _groudManager;
    
    public ScenePackage(SceneConfig scene, Player player){
        _scene = scene;
        // The ground buffer is the level buffer size plus 10, matching what LevelNecessities uses.
        _groudManager = new GroundManager(scene.GroundPrefabs, scene.GroundWidth, GameConfig.LevelBufferSize + 10);
        _groudManager.Reset(Vector3.zero);
        
        GameObject parallax = GameObject.Instantiate(scene.ParallaxScenePrefab) as GameObject;
        _parallaxScene = parallax.GetComponent<ParallaxScroller>();
        SubscribeEvents(player);
    }

    public GroundManager GroundManager {
        get {
            return _groudManager;
        }
    }

    public ParallaxScroller ParallaxScene {
        get {
            return _parallaxScene;
        }
    }

    public void Enable () {
        _groudManager.Enabled = true;
        _parallaxScene.gameObject.SetActive(true);
    }
    
    public void Disable () {
        _groudManager.Enabled = false;
        _parallaxScene.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Only the ground has a tracing job. The parallax follows its target in its own Update.
    /// </summary>
    public void Start(Player player){
        _scene.Dim();
        _groudManager.Target = player.transform;
        _parallaxScene.Target = player.transform;
        _groudManager.TraceTargetJob.Start();
    }
    
    public void Stop(){
        _scene.Reset();
        _groudManager.TraceTargetJob.Kill();
    }
    
    void SubscribeEvents(Player player){
        // This handler is attached in the constructor. A respawn resets only the ground.
        player.Model.OnRespawn += (position)=>{
            _groudManager.Reset(position);
        };
    }
}
