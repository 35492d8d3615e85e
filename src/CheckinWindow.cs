/*
 * Runs the daily check-in. TryCheckIn sends at most one completed request per session and passes
 * the streak length and success flag from the JSON reply to its callback. Show then marks that
 * streak on a 5 by 5 tile grid built in Awake. On the first check-in of the day, today's tile
 * animates while the close button is disabled, and the day's reward alert follows if one is
 * configured.
 */
using System;
using System.Collections.Generic;
using Garlalor.WarriorMonk;
using MiniJSON;
using UnityEngine;

public class CheckinWindow : MonoBehaviour {
    #region Public Properties
    public static bool AlreadyTriedCheckingIn {
        get;
        set;
    }
    #endregion

    private static readonly int NumOfRows = 5;
    private static readonly int NumOfColumes = 5;

    #region Public Methods
    public static void TryCheckIn(Action<int, bool> onCheckIn) {
        // Needs a login, an online connection and no earlier reply. The flag is set only when a
        // reply or error arrives, so calls made before then can send again.
        if (PlayerPreservation.IsPlayerLoggedIn && !AlreadyTriedCheckingIn && SocialAdapter.IsOnline()) {
            CheckinStub.Checkin(PlayerPreservation.UserNetworkID, (res) => {
                AlreadyTriedCheckingIn = true;

                var dict = Json.Deserialize(res) as Dictionary<string, object>;
                // Missing keys default to a one-day streak and failure. Convert.ToInt32 accepts
                // whichever numeric type the parser produced.
                int daysInARow = dict.ContainsKey("daysInARow") ? Convert.ToInt32(dict["daysInARow"]) : 1;
                bool success = dict.ContainsKey("success") ? (bool)dict["success"] : false;
                if (onCheckIn != null) {
                    onCheckIn(daysInARow, success);
                }
            },
            (error) => {
                AlreadyTriedCheckingIn = true;
            });
        }
    }

    public void Show(int daysInARow, bool firstCheckInToday) {
        gameObject.SetActive(true);
        _daysInARowText.text = daysInARow.ToString();
        // past the last tile, the streak goes round the grid again
        daysInARow = (daysInARow - 1) % _tiles.Count + 1;

        for (int i = 0; i < daysInARow; i++) {
            _tiles[i].SetChecked(true);
        }

        for (int i = daysInARow; i < _tiles.Count; i++) {
            _tiles[i].SetChecked(false);
        }

        if (firstCheckInToday) {
            _closeButton.enabled = false;
            _tiles[daysInARow - 1].StartCheckAnim(() => {
                _closeButton.enabled = true;
                CheckinRewardConfig dayToReward;
                // The reward lookup uses the wrapped day, matching the tile that animated.
                if (_checkinRewardConfigs.Items.TryGetValue(daysInARow, out dayToReward)) {
                    MonoSingleton<AlertManager>.Instance.AlertReward(dayToReward.Reward.Config, dayToReward.Reward.RewardNumber);
                }
            });
        }
        else {
            _closeButton.enabled = true;
        }
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
    #endregion

    #region Unity3D
    [SerializeField]
    private RewardItemTile _rewardItemTilePrefab;
    [SerializeField]
    private Transform _tilesContainer;
    [SerializeField]
    private Vector2 _tileSize;
    [SerializeField]
    private CheckinRewardConfigs _checkinRewardConfigs;
    [SerializeField]
    private TextMesh _daysInARowText;
    [SerializeField]
    private tk2dUIItem _closeButton;

    private List<RewardItemTile> _tiles;

    private void Awake() {
        _tiles = new List<RewardItemTile>();

        float initialX = _tileSize.x / 2;
        // Tile centres start half a tile in from the container's top-left corner, then step right
        // by column and down by row.
        float initialY = -_tileSize.y / 2;

        for (int i = 0; i < NumOfRows; i++) {
            for (int j = 0; j < NumOfColumes; j++) {
                GameObject tile = Instantiate(_rewardItemTilePrefab.gameObject) as GameObject;
                tile.transform.parent = _tilesContainer;
                tile.transform.localPosition = new Vector2(initialX + j * _tileSize.x, initialY - i * _tileSize.y);

                RewardItemTile tileComponent = tile.GetComponent<RewardItemTile>();
                // Days are numbered row by row from 1, e.g. row 1, column 2 is day 8.
                int thisDay = i * NumOfColumes + j + 1;
                CheckinRewardConfig config;
                if (_checkinRewardConfigs.Items.TryGetValue(thisDay, out config)) {
                    tileComponent.SetReward(config);
                }
                else {
                    tileComponent.SetAsEmpty(thisDay);
                }
                _tiles.Add(tileComponent);
            }
        }
    }

    void OnEnable() {
        // Subscribing in OnEnable and removing in OnDisable keeps one Hide handler attached while
        // the window is shown.
        _closeButton.OnClick += Hide;
    }

    void OnDisable() {
        _closeButton.OnClick -= Hide;
    }

    #endregion
}
