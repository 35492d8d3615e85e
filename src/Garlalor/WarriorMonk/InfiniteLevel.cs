/*
 * Builds an endless course by appending randomly chosen segments from left to right and flattening
 * each segment's components into one list of placed subcomponents that callers read by index.
 * Reading past the end generates another batch, so the list only grows until ResetLevel clears it.
 * In sky mode, sky segments are chained with no gaps. Otherwise difficulty follows the x position,
 * gaps widen with distance and pickups are placed in the gaps. During a rush, segments are pushed
 * beyond the rush's landing area. A second list records each segment's placement so positions can
 * be looked up.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Garlalor.Utils;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public class InfiniteLevel : ILevel
    {
        public string Name { get { return "Infinite Level"; } }

        /// <summary>
        /// Flattened list in placement order that GetLevelComponent indexes and Capacity counts.
        /// </summary>
        private List<Subcomponent> _currentLevelSubcomponents;
        /// <summary>
        /// One entry per appended segment in x order, scanned by GetSegmentByPosition.
        /// </summary>
        private List<SegmentData> _currentLevelSegments;

        public SceneConfig Scene { get; private set; }

        public Vector2 PlayerSpawnPoint { get { return Vector2.zero; } }
        /// <summary>
        /// Only its x drives placement: each new segment's left edge is put there, and the x then
        /// advances past the segment and its gap.
        /// </summary>
        private Vector2 _nextGeneratePosition;

        public int Capacity { get { return _currentLevelSubcomponents.Count; } }

        /// <summary>
        /// Minimum number of subcomponents added per batch. Whole segments are added, so a batch
        /// can overshoot it.
        /// </summary>
        private static readonly int CapacityIncreaseSpeed = 20;

        private Player _player;


        /// <summary>
        /// X of the last sky-mode trigger or arrow. The distance since it decides when the next
        /// special pickup appears.
        /// </summary>
        private float _lastGenerateSpecialComponentX;

        /// <summary>
        /// Name of the last chosen segment, used to stop the same segment appearing twice in a row.
        /// </summary>
        private string _lastGeneratedSegmentName;

        private bool _isDebugging;
        private LevelDifficulty _curDebugDifficulty;
        private int _curDebugSegmentIndex;

        /// <summary>
        /// These are static, so the first instance builds them and all later instances share them.
        /// The config percentages are read only at that time.
        /// </summary>
        private static ElementsRandomizer<LevelDifficulty> _secondStageDifficultyRandomizer;
        private static ElementsRandomizer<LevelDifficulty> _thirdStageDifficultyRandomizer;
        private static ElementsRandomizer<LevelDifficulty> _forthStageDifficultyRandomizer;
        private static ElementsRandomizer<LevelDifficulty> _fifthStageDifficultyRandomizer;

        public Vector2 NextGeneratePosition { get { return _nextGeneratePosition; } }
        public ReadOnlyCollection<SegmentData> CurrentSegments { get { return _currentLevelSegments.AsReadOnly(); } }

        public InfiniteLevel(SceneConfig scene, Player player)
        {
            _currentLevelSubcomponents = new List<Subcomponent>();
            _currentLevelSegments = new List<SegmentData>();
            _player = player;

            _curDebugSegmentIndex = 0;

            Scene = scene;
            ResetLevel(0);

            // Each randomizer pairs difficulties with weights taken from GameConfig percentages.
            // Stages 2 and 3 mix Easy and Medium, and stages 4 and 5 add Hard.
            if (_secondStageDifficultyRandomizer == null)
            {
                _secondStageDifficultyRandomizer = new ElementsRandomizer<LevelDifficulty>(new[]
                    {
                        LevelDifficulty.Easy, LevelDifficulty.Medium
                    }, new[]
                    {
                        1 - GameConfig.Infinite_Stage2MediumLevelPercentage
                    });
            }
            
            if (_thirdStageDifficultyRandomizer == null)
            {
                _thirdStageDifficultyRandomizer = new ElementsRandomizer<LevelDifficulty>(new[]
                    {
                        LevelDifficulty.Easy, LevelDifficulty.Medium
                    }, new[]
                    {
                        1 - GameConfig.Infinite_Stage3MediumLevelPercentage
                    });
            }

            if (_forthStageDifficultyRandomizer == null)
            {
                _forthStageDifficultyRandomizer = new ElementsRandomizer<LevelDifficulty>(new[]
                    {
                        LevelDifficulty.Easy, LevelDifficulty.Medium, LevelDifficulty.Hard
                    }, new[]
                    {
                        1 - GameConfig.Infinite_Stage4MediumLevelPercentage - GameConfig.Infinite_Stage4HardLevelPercentage, GameConfig.Infinite_Stage4MediumLevelPercentage
                    });
            }

            if (_fifthStageDifficultyRandomizer == null)
            {
                _fifthStageDifficultyRandomizer = new ElementsRandomizer<LevelDifficulty>(new[]
                    {
                        LevelDifficulty.Easy, LevelDifficulty.Medium, LevelDifficulty.Hard
                    }, new[]
                    {
                        1 - GameConfig.Infinite_Stage5MediumLevelPercentage - GameConfig.Infinite_Stage5HardLevelPercentage, GameConfig.Infinite_Stage5MediumLevelPercentage
                    });
            }
        }

        /// <summary>
        /// Each boundary is the segment's stored x, which already includes its MinX. A position beyond the last
        /// boundary returns the last segment. The loop then checks neighbouring pairs back to index
        /// 1, and anything earlier falls back to segment 0. For example, with boundaries 30, 120
        /// and 200, x 150 gives the second segment. Returns null when nothing has been generated
        /// yet.
        /// </summary>
        public LevelSegment GetSegmentByPosition(Vector3 position)
        {
            if (_currentLevelSegments.Count == 0)
            {
                return null;
            }
            
            var lastSegmentData = _currentLevelSegments[_currentLevelSegments.Count - 1];
            if (position.x > lastSegmentData.Position.x)
            {
                return lastSegmentData.Segment;
            }
            
            for (int i = _currentLevelSegments.Count - 2; i > 0; i--)
            {
                var currentSegmentData = _currentLevelSegments[i];
                var nextSegmentData = _currentLevelSegments[i + 1];
                if (position.x > currentSegmentData.Position.x &&
                    position.x < nextSegmentData.Position.x)
                {
                    return currentSegmentData.Segment;
                }
            }
            
            return _currentLevelSegments[0].Segment;
        }

        public void ResetLevel(float startX)
        {
            _currentLevelSubcomponents.Clear();
            _currentLevelSegments.Clear();
            // Generation starts 30 units ahead of startX when running, or 10 units behind it in
            // sky mode. For example, startX 100 gives 130 on the ground.
            _nextGeneratePosition = new Vector2(startX + (_player.Model.SkyModeSkill.IsActive ? -10 : 30), GetGenerateHeight());
            // Counting the pickup spacing from the start point delays the first special pickup
            // until the course has advanced.
            _lastGenerateSpecialComponentX = _nextGeneratePosition.x;

            _isDebugging = InGameData.IsDebuggingInfinite;
            if (_isDebugging)
            {
                _curDebugDifficulty = InGameData.DebugInfiniteDifficulty;
            }
            // Generates the first batch immediately, so index 0 exists right after a reset.
            GenerateMoreLevelComponents();
        }

        public bool IsGettingEndingPoint(int index)
        {
            return false;
        }

        /// <summary>
        /// Callers are expected to walk the indices in order. One batch adds at least twenty
        /// entries, so an index further past the end than that still falls outside the list.
        /// </summary>
        public Subcomponent GetLevelComponent(int index)
        {
            if (index >= _currentLevelSubcomponents.Count)
            {
                GenerateMoreLevelComponents();
            }

            return _currentLevelSubcomponents[index];
        }


        private bool IsInDangerousAreaForLandingOffBuddhaPalm(Subcomponent subcomponent)
        {
            return _player.Model.IsRushing && (
                       subcomponent.Position.x + subcomponent.MaxX >= _player.Model.RushingStartX + _player.Model.CurrentRushingDistance ||
                       subcomponent.Position.x + subcomponent.MinX <= _player.Model.RushingStartX + _player.Model.CurrentRushingDistance + 30);
        }
        
        
        private void GenerateMoreLevelComponents()
        {
            // Sky mode is rechecked for every segment, so a single batch can switch between sky
            // and normal segments.
            var expectedCount = _currentLevelSubcomponents.Count + CapacityIncreaseSpeed;
            while (_currentLevelSubcomponents.Count < expectedCount)
            {
                if (_player.Model.SkyModeSkill.IsActive)
                {
                    GenerateSkySegment();
                }
                else
                {
                    GenerateNormalSegment();
                }
            }
        }

        private void GenerateNormalSegment()
        {
            // Outside debugging, difficulty follows the current x. During a rush, segments the
            // scene marks as lotus-rocket segments are excluded.
            var segment = _isDebugging ? GetDebugSegment() : GetRandomSegmentByDifficulty(GetDifficultyByDistance(_nextGeneratePosition.x), !_player.Model.IsRushing);
            var length = segment.MaxX - segment.MinX;

            // If the segment would reach within 5 units of the rush end, its start jumps to 30
            // units past that end. For example, a rush starting at 100 with distance 400 ends at
            // 500. A 60-long segment at 450 reaches 510, so it moves to 530.
            if (_player.Model.IsRushing && _nextGeneratePosition.x + length >= _player.Model.RushingStartX + _player.Model.CurrentRushingDistance - 5)
            {
                _nextGeneratePosition.x = Mathf.Max(_nextGeneratePosition.x, _player.Model.RushingStartX + _player.Model.CurrentRushingDistance + 30);
            }

            // Offsetting by MinX makes the segment's left edge land exactly at the generate x.
            AddSegment(segment, new Vector3(_nextGeneratePosition.x - segment.MinX, 0));

            // The bands are: below 2000 or while rushing, short gaps; up to 5000, gaps of 10 to 14
            // units; beyond that, gaps of 30 to 34 units with two pieces in each.
            if (_nextGeneratePosition.x < 2000 || _player.Model.IsRushing)
            {
                // Once more than 500 units have passed since the last special pickup, a fixed
                // 20-unit gap is used and the pickup is centred in it.
                if (!_player.Model.IsRushing && _nextGeneratePosition.x - _lastGenerateSpecialComponentX > 500)
                {
                    var interval = 20f;
                    _nextGeneratePosition += new Vector2(length + interval, 0);
                    TryGenerateSpecialComponent(_nextGeneratePosition.x - interval / 2);
                }
                else
                {
                    // Integer Range excludes its upper bound, so gaps are 2 to 5 units, plus 10
                    // while x is still below 500.
                    var interval = UnityEngine.Random.Range(2, 6) + (_nextGeneratePosition.x < 500 ? 10 : 0);
                    _nextGeneratePosition += new Vector2(length + interval, 0);
                }
            }
            else if (_nextGeneratePosition.x < 5000)
            {
                float interval = UnityEngine.Random.Range(10, 15) + (_nextGeneratePosition.x < 2000 ? 15 : 0);
                _nextGeneratePosition += new Vector2(length + interval, 0);
                // In this band special pickups are spaced 1000 units apart. Otherwise a random
                // auto-spawnable fills the centre of the gap.
                if (_nextGeneratePosition.x - _lastGenerateSpecialComponentX > 1000)
                {
                    TryGenerateSpecialComponent(_nextGeneratePosition.x - interval / 2);
                }
                else
                {
                    TryGenerateRandomComponent(_nextGeneratePosition.x - interval / 2);
                }
            }
            else
            {
                float interval = UnityEngine.Random.Range(30, 35);
                _nextGeneratePosition += new Vector2(length + interval, 0);
                // Past 5000 the special spacing doubles to 2000 units. Otherwise two random pieces
                // sit 30% and 70% of the gap back from its end.
                if (_nextGeneratePosition.x - _lastGenerateSpecialComponentX > 2000)
                {
                    TryGenerateSpecialComponent(_nextGeneratePosition.x - interval / 2);
                }
                else
                {
                    TryGenerateRandomComponent(_nextGeneratePosition.x - interval * 0.3f);
                    TryGenerateRandomComponent(_nextGeneratePosition.x - interval * 0.7f);
                }
            }
        }
        
        private void GenerateSkySegment()
        {
            // Sky segments are placed end to end, with no gaps and no pickups.
            var segment = GetRandomSkySegment();
            AddSegment(segment, new Vector3(_nextGeneratePosition.x - segment.MinX, 0));
            var length = segment.MaxX - segment.MinX;

            _nextGeneratePosition += new Vector2(length, 0);
        }

        private void TryGenerateRandomComponent(float positionX)
        {
            TryGenerateComponent(Scene.GetRandomAutoSpawnable(), positionX, 0);
        }

        private void TryGenerateSkyModeTrigger(float positionX)
        {
            // The x is recorded before placement, so the spacing count restarts even when the
            // prefab is null and nothing is added.
            _lastGenerateSpecialComponentX = positionX;
            TryGenerateComponent(Scene.GetSkyModeTriggerPrefab(), positionX, 3);
        }

        private void TryGenerateCollectableArrow(float positionX)
        {
            _lastGenerateSpecialComponentX = positionX;
            TryGenerateComponent(Scene.GetCollectableArrowPrefab(), positionX, 3);
        }

        private void TryGenerateSpecialComponent(float positionX)
        {
            // Range(0, 100) yields 0 to 99, and 34 of those values are multiples of 3. While
            // Wuxing is unpurchased, an arrow is therefore chosen about 34% of the time. Every
            // other case gets a sky-mode trigger.
            var percent = UnityEngine.Random.Range(0, 100);
            if (percent % 3 == 0 && !PlayerPreservation.IsCharacterPurchased(CharacterType.Wuxing))
            {
                TryGenerateCollectableArrow(positionX);
            }
            else
            {
                TryGenerateSkyModeTrigger(positionX);
            }
        }

        private void TryGenerateComponent(LevelComponentConfig componentPrefab, float positionX, float positioinY)
        {
            if (componentPrefab != null)
            {
                // The mean of the prefab's min and max x is its horizontal centre, and subtracting
                // it centres the piece on positionX. For example, min -2 and max 6 give 2, so x
                // 100 places the piece at 98.
                var componentWidth = (componentPrefab.Min.x + componentPrefab.Max.x) / 2;
                AddLevelComponent(componentPrefab, new Vector3(positionX - componentWidth, positioinY, componentPrefab.transform.position.z));
            }
        }

        private void AddSegment(LevelSegment segment, Vector3 position)
        {
            // Each component's local position is shifted by the segment's world position.
            // Rotation, scale and x bounds are copied unchanged.
            foreach (var component in segment.LevelComponents)
            {
                _currentLevelSubcomponents.Add(new Subcomponent()
                {
                    ID = component.ID,
                    Position = position + component.Position,
                    Rotation = component.Rotation,
                    Scale = component.Scale,
                    MinX = component.MinX,
                    MaxX = component.MaxX
                });
            }

            // Position plus MinX equals the generate x at which the segment was placed.
            _currentLevelSegments.Add(new SegmentData(segment, position + new Vector3(segment.MinX, 0)));
        }

        private void AddLevelComponent(LevelComponentConfig levelComponent, Vector3 position)
        {
            // Standalone pieces get no rotation, unit scale, and bounds measured at unit scale.
            _currentLevelSubcomponents.Add(new Subcomponent()
            {
                Position = position,
                ID = levelComponent.ID,
                Rotation = Quaternion.identity,
                Scale = Vector3.one,
                MinX = levelComponent.GetMinX(Vector3.one),
                MaxX = levelComponent.GetMaxX(Vector3.one)
            });
        }

        /// <summary>
        /// Stage thresholds come from GameConfig. Below stage 2 the result is always Easy, each
        /// later band draws from its own randomizer, and everything from stage 5 on uses the fifth.
        /// </summary>
        private LevelDifficulty GetDifficultyByDistance(float distance)
        {
            if (distance < GameConfig.Infinite_DistanceToStartStage2)
            {
                return LevelDifficulty.Easy;
            }

            if (distance >= GameConfig.Infinite_DistanceToStartStage2 && distance < GameConfig.Infinite_DistanceToStartStage3)
            {
                return _secondStageDifficultyRandomizer.Get();
            }

            if (distance >= GameConfig.Infinite_DistanceToStartStage3 && distance < GameConfig.Infinite_DistanceToStartStage4)
            {
                return _thirdStageDifficultyRandomizer.Get();
            }

            if (distance >= GameConfig.Infinite_DistanceToStartStage4 && distance < GameConfig.Infinite_DistanceToStartStage5)
            {
                return _forthStageDifficultyRandomizer.Get();
            }

            return _fifthStageDifficultyRandomizer.Get();
        }

        private LevelSegment GetRandomSegmentByDifficulty(LevelDifficulty difficulty, bool canGenerateSpecialSegment = true)
        {
            List<LevelSegment> availableSegments;
            if (!Scene.TryGetSegmentsWithDifficulty(difficulty, out availableSegments) || availableSegments.Count == 0)
            {
                Debug.LogError("couldn't find enough segments with difficulty [" + difficulty + "]");
                return null;
            }

            // Draws again until the pick differs by name from the previous segment and, when
            // specials are barred, is not a lotus-rocket segment.
            var newSegment = availableSegments[UnityEngine.Random.Range(0, availableSegments.Count)];
            while (availableSegments.Count > 1 && IsInvalidSegment(newSegment, canGenerateSpecialSegment))
            {
                newSegment = availableSegments[UnityEngine.Random.Range(0, availableSegments.Count)];
            }

            // Both this method and the sky pick update the name, so the no-repeat rule spans both
            // modes.
            _lastGeneratedSegmentName = newSegment.Name;

            return newSegment;
        }

        private LevelSegment GetRandomSkySegment()
        {
            var availableSegments = Scene.InfiniteSegments.SkySegments;
            
            var newSegment = availableSegments[UnityEngine.Random.Range(0, availableSegments.Count)];

            _lastGeneratedSegmentName = newSegment.Name;

            return newSegment;
        }

        private bool IsInvalidSegment(LevelSegment segment, bool canGenerateSpecialSegment)
        {
            return segment.Name == _lastGeneratedSegmentName ||
                   (!canGenerateSpecialSegment && Scene.IsLotusRocketSegment(segment.Name));
        }

        private LevelSegment GetDebugSegment()
        {
            List<LevelSegment> segments;
            if (Scene.TryGetSegmentsWithDifficulty(_curDebugDifficulty, out segments))
            {
                // Debug mode walks the chosen difficulty's segments in order and wraps back to the
                // first after the last.
                var segment = segments[_curDebugSegmentIndex];
                _curDebugSegmentIndex++;
                if (_curDebugSegmentIndex >= segments.Count)
                {
                    _curDebugSegmentIndex = 0;
                }

                return segment;
            }

            Debug.LogError("couldn't find a segment with difficulty [" + _curDebugDifficulty + "]");
            return null;
        }

        private float GetGenerateHeight()
        {
            return _player.Model.SkyModeSkill.IsActive ? 200 : 0;
        }

        /// <summary>
        /// Pairs a placed segment with the generate x it was placed at.
        /// </summary>
        public class SegmentData
        {
            public LevelSegment Segment;
            public Vector3 Position;

            public SegmentData(LevelSegment segment, Vector3 startPosition)
            {
                Segment = segment;
                Position = startPosition;
            }
        }
    }
}
