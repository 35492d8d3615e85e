/*
 * Sets up a scene for editing a level: it finds the player and scene config, builds a ground
 * manager that follows the player, records every level component's start position, and starts a
 * finite or infinite run one frame after Start. Each respawn reapplies the immortality setting,
 * resets the ground at the respawn point and restores the components. An on-screen Restart button
 * and the R key both call RespawnAndResetLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Garlalor.WarriorMonk;

class LevelEditHelp : MonoBehaviour
{
    [SerializeField]
    public Player monk;

    [SerializeField]
    public PlayerCamera playerCamera;

    [SerializeField]
    public Transform spawnPoint;

    [SerializeField]
    public int maxHealth = 1;

    [SerializeField]
    public bool setAsInfiniteMode;

    [SerializeField]
    public bool useCheckPoint;

    [SerializeField]
    public bool IsInmortal;

    [SerializeField]
    public int debugSpeed = 10;
    public SceneConfig scene;

    private GroundManager _groudManager;
    private List<LevelComponentConfig> _components;
    private List<Vector3> _componentsPositions;


    private void Awake()
    {
        if(monk == null)
        {
			monk = FindObjectOfType(typeof(Player)) as Player;
        }

        if(scene == null)
        {
            scene = SceneConfigs.GetScene(SceneConfigs.DefaultSceneName);            
        }

        _groudManager = new GroundManager(scene.GroundPrefabs, scene.GroundWidth, GameConfig.LevelBufferSize + 10);

        // Positions are captured in Awake, before play moves anything; the two lists share
        // indices, which ResetAllComponents relies on.
        var components = FindObjectsOfType(typeof(LevelComponentConfig)) as LevelComponentConfig[];
        _components = new List<LevelComponentConfig>();
        _componentsPositions = new List<Vector3>();
        foreach (var c in components)
        {
            _components.Add(c);
            _componentsPositions.Add(c.transform.position);
        }

        Application.targetFrameRate = 60;

        // initialize character 
        MonoSingleton<CharacterManager>.Instance.SetCharacter(PlayerPreservation.CurrentActiveCharacterType);
        MonoSingleton<CharacterManager>.Instance.SetCharacterCostume(PlayerPreservation.GetCurrentActiveCostumeType(PlayerPreservation.CurrentActiveCharacterType));
    }

    private void Start()
    {
        // A ParallaxScroller in the scene selects the parallax camera mode, otherwise the one without.
        MonoSingleton<CameraManager>.Instance.SetMode(FindObjectOfType(typeof(ParallaxScroller)) == null ? CameraMode.InGameNoParallax : CameraMode.InGameParallax);

        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // Subscribed before the respawn queued by StartGameNextFrame, so the first spawn also runs
        // this reset.
        monk.Model.OnRespawn += position =>
        {
            monk.Model.IsImmortal = IsInmortal;
            _groudManager.Reset(position);
            ResetAllComponents();
        };

        _groudManager.Target = monk.transform;
        _groudManager.TraceTargetJob.Start();

        if(setAsInfiniteMode)
        {
            InGameData.ResetInfiniteGame();
        }
        else
        {
            InGameData.ResetFiniteGame(null, useCheckPoint);
        }

        StartCoroutine(StartGameNextFrame());
    }

    void OnGUI()
    {
        if(GUI.Button(new Rect(0, 0, 100, 50), "Restart"))
        {
            monk.RespawnAndResetLevel();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            monk.RespawnAndResetLevel();
        }
    }

    IEnumerator StartGameNextFrame()
    {
        // Delays the first respawn to the end of the current frame, after the setup above has run.
        yield return new WaitForEndOfFrame();

        monk.RespawnAndResetLevel();
    }

    private void ResetAllComponents()
    {
        for (int i = 0; i < _components.Count; i++)
        {
            // Destroyed components compare equal to null and are skipped; turning each one off and
            // on again re-runs its OnDisable and OnEnable.
            if (_components[i] != null)
            {
                _components[i].gameObject.SetActive(false);
                _components[i].gameObject.SetActive(true);
                _components[i].transform.position = _componentsPositions[i];
            }
        }
    }

}
