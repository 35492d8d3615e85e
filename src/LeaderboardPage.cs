/*
 * Shows a scrollable leaderboard page that switches between a fixed set of boards and between
 * friends and global scope. It caches each fetched ranking per board and scope. Selecting a board
 * replays its cached rows into the list; when the cache is empty, it clears the list and asks
 * SocialAdapter for scores, and the success callback refills both cache and list. A global result
 * that lacks the player triggers a second request for scores around the player. While a request
 * runs, _isLoadingScore blocks board changes and reloads. Each row also carries a two-click
 * add-friend button whose state follows FriendsPage.
 */
using Garlalor.WarriorMonk;
using GameKit.Utilities;
using MiniJSON;
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardPage : MonoBehaviour
{
    [SerializeField]
    private DraggableElement _draggableElement;
    [SerializeField]
    private Element2D _list;
    [SerializeField]
    private EntryView _entryViewPrefab;
    [SerializeField]
    private TextMesh _leaderboardTitle;
    [SerializeField]
    private tk2dUIToggleButtonGroup _scopeButtonsGroup;
    [SerializeField]
    private tk2dUIToggleButton _friendsScopeButton;
    [SerializeField]
    private tk2dUIToggleButton _globalScopeButton;
    [SerializeField]
    private tk2dUIItem _nextRankingButton;
    [SerializeField]
    private tk2dUIItem _prevRankingButton;
    [SerializeField]
    private FriendsPage _friendsPage;
    [SerializeField]
    private tk2dUIItem _leaderboardButton;
    [SerializeField]
    private TextMesh _leaderboardButtonText;

    [SerializeField]
    private GameObject _wandoujiaTip;

    /// <summary>
    /// One reused entry for loading, login and network messages. While hidden it sits inactive
    /// under the draggable element, and while shown it is moved into the list;
    /// _isTextEntryDisplayed records which.
    /// </summary>
    private Element2D _specialTextEntry;
    private bool _isTextEntryDisplayed;
    private bool _isLoadingScore;
    /// <summary>
    /// Row whose add-friend button has been clicked once and now waits for the confirming second
    /// click.
    /// </summary>
    private EntryView _currentRequestFriendEntry;
    /// <summary>
    /// The order of ids in this list is the board index order used by the next and previous buttons
    /// and by _currentLeaderboardIndex.
    /// </summary>
    private List<string> _leaderboardIds;
    /// <summary>
    /// Cached rankings and display settings, keyed by the same ids as _leaderboardIds.
    /// </summary>
    private Dictionary<string, LeaderboardData> _leaderbardsData;

    /// <summary>
    /// When set, the next OnEnable empties every cached ranking of every board and reloads the
    /// current board from the network.
    /// </summary>
    public static bool NeedToRefresh { get; set; }

    private int _currentLeaderboardIndex = 0;
    private LeaderboardData _currentLeaderboardData;

    /// <summary>
    /// Selects a board by id. It calls Awake first when setup has not happened yet, so it also
    /// works before Unity has awakened the object. An unknown id only logs an error and keeps the
    /// current board.
    /// </summary>
    public void SetLeaderboard(string name)
    {
        if (_leaderboardIds == null)
        {
            Awake();
        }

        for (int i = 0; i < _leaderboardIds.Count; ++i)
        {
            if (_leaderboardIds[i].Equals(name))
            {
                _currentLeaderboardIndex = i;
                SetCurrentLeaderboardByIndex(i);
                return;
            }
        }

        Debug.LogError("Couldn't find leaderboard with name [" + name + "]");
    }

    #region message
    /// <summary>
    /// Setup is guarded by _leaderboardIds because SetLeaderboard may already have run it; Unity's
    /// own later call is then a no-op.
    /// </summary>
    void Awake()
    {
        if (_leaderboardIds == null)
        {
            _leaderbardsData = new Dictionary<string, LeaderboardData>();
            _leaderbardsData.Add(LeaderboardConfig.LeaderboardBestDistance, new LeaderboardData(LocalizedStrings.BEST_DISTANCE, "米"));
            _leaderbardsData.Add(LeaderboardConfig.LeaderboardTotalGoldenLeaf, new LeaderboardData(LocalizedStrings.TOTAL_LEAF, "个"));
            _leaderboardIds = new List<string>();

            _leaderboardIds.Add(LeaderboardConfig.LeaderboardBestDistance);
            _leaderboardIds.Add(LeaderboardConfig.LeaderboardTotalGoldenLeaf);

            // Builds the hidden message entry once with empty text; ShowSpecialTextEntry sets the
            // real text each time it is shown.
            CreateSpecialTextEntry(string.Empty);

            _scopeButtonsGroup.OnChange += ScopeButtonsGroup_OnChange;
            _prevRankingButton.OnClick += PrevLeaderboard;
            _nextRankingButton.OnClick += NextLeaderboard;
            // Dragging the list past its top margin reloads the current board, through
            // OnDragOverTopMargin.
            _draggableElement.OnDragOverTopMargin = OnDragOverTopMargin;

            _leaderboardButton.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        _scopeButtonsGroup.OnChange -= ScopeButtonsGroup_OnChange;
        _prevRankingButton.OnClick -= PrevLeaderboard;
        _nextRankingButton.OnClick -= NextLeaderboard;
    }

    void OnEnable()
    {
        // Emptying both caches makes SetCurrentLeaderboard find zero rows, so it fetches again
        // instead of replaying stale scores.
        if (NeedToRefresh)
        {
            NeedToRefresh = false;
            foreach (LeaderboardData leaderbardData in _leaderbardsData.Values)
            {
                leaderbardData.GlobalRanking.Clear();
                leaderbardData.FriendsRanking.Clear();
            }
            SetCurrentLeaderboardByIndex(_currentLeaderboardIndex);
        }
        _friendsPage.OnFriendsLoad += UpdatePageFriendInfo;
        // Re-colours the rows already in the list, because friendships may have changed while the
        // page was disabled.
        UpdatePageFriendInfo();
    }

    void OnDisable()
    {
        _friendsPage.OnFriendsLoad -= UpdatePageFriendInfo;
    }

    #endregion

    #region Control leaderboard

    private void NextLeaderboard()
    {
        // Wraps around: with two boards, index 1 goes to 0 and index 0 goes to 1.
        _currentLeaderboardIndex = _currentLeaderboardIndex >= _leaderboardIds.Count - 1 ? 0 : _currentLeaderboardIndex + 1;
        SetCurrentLeaderboardByIndex(_currentLeaderboardIndex);
    }

    private void PrevLeaderboard()
    {
        // Wraps the other way: from index 0 it goes to the last board, Count - 1.
        _currentLeaderboardIndex = _currentLeaderboardIndex <= 0 ? _leaderboardIds.Count - 1 : _currentLeaderboardIndex - 1;
        SetCurrentLeaderboardByIndex(_currentLeaderboardIndex);
    }

    private void SetCurrentLeaderboardByIndex(int index)
    {
        // The index is clamped only for this lookup; _currentLeaderboardIndex itself is not
        // changed here.
        index = Mathf.Clamp(index, 0, _leaderboardIds.Count - 1);
        string leaderboardID = _leaderboardIds[index];
        SetCurrentLeaderboard(leaderboardID, IsFriendScopeToggled());
    }

    private void ScopeButtonsGroup_OnChange(tk2dUIToggleButtonGroup toggleButtonGroup)
    {
        SetCurrentLeaderboard(_leaderboardIds[_currentLeaderboardIndex], IsFriendScopeToggled());
    }

    private void SetCurrentLeaderboard(string leaderboardID, bool onlyFriendsScore)
    {
    	
        // Calls made while a request is in flight are dropped, not queued. During loading the
        // scope and ranking buttons are also disabled.
        if (_isLoadingScore) return;

        if (_leaderbardsData.TryGetValue(leaderboardID, out _currentLeaderboardData))
        {
            ClearList();
            _leaderboardTitle.text = _currentLeaderboardData.Name;
            List<LeaderboardEntryData> ranking = onlyFriendsScore ? _currentLeaderboardData.FriendsRanking : _currentLeaderboardData.GlobalRanking;

            // An empty cache means nothing has been fetched, or the last load failed or was
            // blocked by login, so a fresh request starts.
            if (ranking.Count == 0)
            {
                LoadMoreEntries(onlyFriendsScore);
            }
            else
            {
                // lastRank starts at 0. Cached ranks 1 to 10 followed by 57 give rows 1 to 10,
                // "...", then 57, and a cache that begins at rank 3 opens with "...".
                int lastRank = 0;
                for (int i = 0; i < ranking.Count; i++)
                {
                    LeaderboardEntryData data = ranking[i];
                    if (data.Rank - lastRank > 1)
                    {
                        AddTextEntry("...");
                    }
                    AddNormalEntry(data.Rank, data.Name, data.Score, onlyFriendsScore);

                    lastRank = data.Rank;
                }

                // Passing false calls Reset on the draggable element rather than
                // ResetAndStayStill, which the other callers use.
                RefreshList(false);
            }
        }

    }

    #endregion


    #region Load more entries

    private void OnDragOverTopMargin(float distanceToMargin)
    {
        // Only a drag more than 2 units past the top margin counts, and never while a load is
        // already running.
        if (distanceToMargin > 2 && !_isLoadingScore)
        {
            LoadMoreEntries(IsFriendScopeToggled());
        }
    }

    /// <summary>
    /// Always reloads from the top rather than appending. It empties the cache for the scope,
    /// clears the list, shows the loading message, then requests scores, and SocialAdapter reports
    /// the scope back to the success callback. When not authenticated it only shows the
    /// not-logged-in message; the cache is left as it is.
    /// </summary>
    private void LoadMoreEntries(bool onlyFriendsScore)
    {
        List<LeaderboardEntryData> ranking = onlyFriendsScore ? _currentLeaderboardData.FriendsRanking : _currentLeaderboardData.GlobalRanking;

        bool isAuthenticated = SocialAdapter.IsAuthenticated();

        if (onlyFriendsScore)
        {
            if (isAuthenticated)
            {
                ranking.Clear();
                ClearList();
                ShowSpecialTextEntry(LocalizedStrings.LOADING_SCORE);
                RefreshList(true);

                BeginLoadingScore();
                // The friends request passes 100 and true where the global request below passes 10
                // and false.
                SocialAdapter.RetrieveScores(PlayerPreservation.UserNetworkID, _leaderboardIds[_currentLeaderboardIndex], _currentLeaderboardData.ScoreSuffix, 1, 100, true, OnRetrieveScoreSucceeded, OnRetrieveScoreFailed);
            }
            else
            {
                ShowSpecialTextEntry(LocalizedStrings.MESSAGE_NOT_LOGIN);
                RefreshList(true);
            }
        }
        else
        {
            if (isAuthenticated)
            {
                ranking.Clear();
                ClearList();
                ShowSpecialTextEntry(LocalizedStrings.LOADING_SCORE);
                RefreshList(true);

                BeginLoadingScore();

                SocialAdapter.RetrieveScores(PlayerPreservation.UserNetworkID,
                                                    _leaderboardIds[_currentLeaderboardIndex],
                                                    _currentLeaderboardData.ScoreSuffix,
                                                    1, 10, false,
                                                    OnRetrieveScoreSucceeded, OnRetrieveScoreFailed);
            }
            else
            {
                ShowSpecialTextEntry(LocalizedStrings.MESSAGE_NOT_LOGIN);
                RefreshList(true);
            }
        }
    }

    #endregion

    #region Handle retrieve scores 

    /// <summary>
    /// When the first request fails, the cache emptied before it stays empty, so selecting this
    /// board and scope again will fetch again.
    /// </summary>
    void OnRetrieveScoreFailed(string error)
    {
        Debug.LogError(error);

        ShowSpecialTextEntry(LocalizedStrings.MESSAGE_NETWORK_ERROR);
        RefreshList(true);
        EndLoadingScore();
    }

    void OnRetrieveScoreSucceeded(List<ScoreInfo> playersInfo, bool friendsScoreOnly)
    {

        // Removes the loading message before the new rows are appended below it.
        HideSpecialTextEntry();
        bool hasPlayerInList = false;
        List<LeaderboardEntryData> ranking = friendsScoreOnly ? _currentLeaderboardData.FriendsRanking : _currentLeaderboardData.GlobalRanking;

        if (playersInfo != null)
        {
            for (int i = 0; i < playersInfo.Count; ++i)
            {
                ScoreInfo info = playersInfo[i];

                // Rows are matched to the player by display name against SocialAdapter.UserName;
                // this decides whether the around-player request follows.
                if (info.name.Equals(SocialAdapter.UserName))
                {
                    hasPlayerInList = true;
                }

                ranking.Add(new LeaderboardEntryData(info.rank, info.name, info.formattedScore));

                AddNormalEntry(info.rank, info.name, info.formattedScore, friendsScoreOnly);
            }
        }

        RefreshList(true);
        EndLoadingScore();

        // Only global scope gets the follow-up, and only when online. Loading ends and restarts
        // within this one call, so the controls end up disabled again until the second reply.
        if (!friendsScoreOnly && !hasPlayerInList)
        {
            if (SocialAdapter.IsOnline())
            {
                BeginLoadingScore();
                LeaderboardStub.RetrieveScoresAroundUser(PlayerPreservation.UserNetworkID, _leaderboardIds[_currentLeaderboardIndex], 5, OnRetrieveScoreAroundPlayerSucceeded, OnRetrieveScoreFailed);
            }
        }
    }

    void OnRetrieveScoreAroundPlayerSucceeded(string scoreData)
    {
        // Expects a JSON array of objects with "rank", "name" and "score" keys. rank must parse as
        // an integer, and score gets the board's suffix appended. If the parse does not yield a
        // list, nothing is added, but loading still ends.
        List<object> scoresObject = Json.Deserialize(scoreData) as List<object>;
        if (scoresObject != null)
        {
            if (scoresObject.Count > 0)
            {
                // Separates the top list from the block around the player. The rows are also
                // appended to GlobalRanking, so a later replay from cache recreates this "..."
                // from the rank gap.
                AddTextEntry("...");
            }

            for (int i = 0; i < scoresObject.Count; ++i)
            {
                Dictionary<string, object> s = scoresObject[i] as Dictionary<string, object>;
                int rank = int.Parse(s["rank"].ToString());
                string name = s["name"].ToString();
                string score = s["score"].ToString() + _currentLeaderboardData.ScoreSuffix;

                _currentLeaderboardData.GlobalRanking.Add(new LeaderboardEntryData(rank, name, score));
                AddNormalEntry(rank, name, score);
            }
        }

        RefreshList(true);
        EndLoadingScore();
    }

    /// <summary>
    /// Works with _isLoadingScore: the flag stops SetCurrentLeaderboard and drag reloads, and the
    /// disabled buttons stop scope and board changes.
    /// </summary>
    private void BeginLoadingScore()
    {
        _isLoadingScore = true;
        _prevRankingButton.enabled = false;
        _nextRankingButton.enabled = false;
        _friendsScopeButton.enabled = false;
        _globalScopeButton.enabled = false;
    }

    private void EndLoadingScore()
    {
        _isLoadingScore = false;
        _prevRankingButton.enabled = true;
        _nextRankingButton.enabled = true;
        _friendsScopeButton.enabled = true;
        _globalScopeButton.enabled = true;
    }

    #endregion

    #region Create entry
    /// <summary>
    /// Creates a row under the list and wires its button to a closure over this row, so every
    /// button reports its own entry. It then applies friend colouring before appending the row;
    /// callers rebuild the list afterwards with RefreshList.
    /// </summary>
    private EntryView AddNormalEntry(int rank, string name, string score, bool isEntryInFriendsLeaderboard = false)
    {
        GameObject entryRoot = CreateEntry();
        EntryView entryView = entryRoot.GetComponent<EntryView>();
        entryView.SetAsLeaderboardEntry(rank, name, score, delegate
            {
                OnRequestFriendClicked(entryView);
            });
        UpdateEntryFriendInfo(entryView);
        _list.AddChildElement(entryRoot.GetComponent<Element2D>());
        return entryView;
    }

    /// <summary>
    /// The name is checked against FriendsPage for both colouring and the button. The add-friend
    /// button is hidden for the player, for existing friends, and for everyone while not logged in.
    /// </summary>
    private void UpdateEntryFriendInfo(EntryView entryView)
    {
        bool isMe = _friendsPage.IsMe(entryView.Name);

        bool isFriend = _friendsPage.IsAFriend(entryView.Name);

        entryView.UpdateLeaderboardEntryTextColor(isMe, isFriend);
        if (isMe || isFriend || !PlayerPreservation.IsPlayerLoggedIn)
        {
            entryView.HideButton();
        }
    }

    /// <summary>
    /// Runs on enable and each time FriendsPage reports that friends loaded. Text rows such as
    /// "..." and messages are skipped through IsLeaderboardEntry.
    /// </summary>
    private void UpdatePageFriendInfo()
    {
        for (int i = 0; i < _list.ChildElements.Count; ++i)
        {
            Element2D element = _list.ChildElements[i];
            EntryView entryView = element.GetComponent<EntryView>();

            if (entryView != null && entryView.IsLeaderboardEntry)
            {
                UpdateEntryFriendInfo(entryView);
            }
        }
    }

    private EntryView AddTextEntry(string text)
    {
        GameObject entryRoot = CreateEntry();
        EntryView entryView = entryRoot.GetComponent<EntryView>();
        entryView.SetAsTextEntry(text);
        _list.AddChildElement(entryRoot.GetComponent<Element2D>());
        return entryView;
    }

    #endregion

    #region Handle request friend behaviour

    /// <summary>
    /// Two-click confirmation. The first click on a row marks it, relabels its button and restores
    /// the label on any previously marked row. A second click on the same row sends the request.
    /// Clicks are ignored while not logged in.
    /// </summary>
    void OnRequestFriendClicked(EntryView entryView)
    {
        if (PlayerPreservation.IsPlayerLoggedIn)
        {
            if (entryView == _currentRequestFriendEntry)
            {
                RequestFriend(entryView.Name);
            }
            else
            {
                if (_currentRequestFriendEntry != null)
                {
                    _currentRequestFriendEntry.UpdateButtonText(LocalizedStrings.ADD_FRIEND);
                }
                _currentRequestFriendEntry = entryView;
                _currentRequestFriendEntry.UpdateButtonText("点击确认");
            }
        }
    }

    void RequestFriend(string friendName)
    {
        // Copied into a local so the callbacks update the row that was confirmed, even if another
        // row becomes marked before the reply arrives.
        EntryView requestEntry = _currentRequestFriendEntry;
        FriendsStub.AddFriend(PlayerPreservation.UserNetworkID, friendName,
            delegate(string res)
            {
                bool succeed = false;
                // Success only when the reply parses as the boolean true; any other text counts as
                // failure and restores the button label.
                if (bool.TryParse(res, out succeed) && succeed)
                {
                    if (requestEntry != null)
                    {
                        requestEntry.HideButton();
                    }
                    AlertManager.Instance.PopupAchievement("添加好友成功", 2, null);
                    // Makes FriendsPage reload its list the next time it refreshes, so the new
                    // friend appears there.
                    FriendsPage.NeedToRefresh = true;
                }
                else
                {
                    if (requestEntry != null)
                    {
                        requestEntry.UpdateButtonText(LocalizedStrings.ADD_FRIEND);
                    }
                    AlertManager.Instance.PopupAchievement("添加好友失败，请稍候再试", 2, null);
                }
            },
            delegate(string error)
            {
                if (requestEntry != null)
                {
                    requestEntry.UpdateButtonText(LocalizedStrings.ADD_FRIEND);
                }
                AlertUtil.AlertNetworkError();
            });
    }

    #endregion

    #region Special text entry 

    private void CreateSpecialTextEntry(string text)
    {
        // Parented to the draggable element rather than the list, so it is not among the list's
        // children until it is shown.
        GameObject entryRoot = (GameObject)Instantiate(_entryViewPrefab.gameObject);
        entryRoot.transform.parent = _draggableElement.transform;
        entryRoot.GetComponent<EntryView>().SetAsTextEntry(text);
        _specialTextEntry = entryRoot.GetComponent<Element2D>();
        entryRoot.SetActive(false);
    }

    private void ShowSpecialTextEntry(string text)
    {
        // The guard keeps the entry from being added to the list's children twice when only its
        // text changes.
        if (!_isTextEntryDisplayed)
        {
            _specialTextEntry.transform.parent = _list.transform;
            _specialTextEntry.transform.localPosition = Vector3.zero;

            _specialTextEntry.gameObject.SetActive(true);

            _list.AddChildElement(_specialTextEntry);

            _isTextEntryDisplayed = true;
        }

        _specialTextEntry.GetComponent<EntryView>().SetTextEntryText(text);
    }

    private void HideSpecialTextEntry()
    {
        if (_isTextEntryDisplayed)
        {
            // Moving it back out and removing it from the child elements keeps ClearList's destroy
            // step from including the reused entry.
            _specialTextEntry.transform.parent = _draggableElement.transform;
            _specialTextEntry.transform.localPosition = Vector3.zero;

            _specialTextEntry.gameObject.SetActive(false);


            _list.RemoveChildElement(_specialTextEntry);

            _isTextEntryDisplayed = false;
        }
    }

    #endregion

    private GameObject CreateEntry()
    {
        GameObject entryRoot = (GameObject)Instantiate(_entryViewPrefab.gameObject);
        entryRoot.transform.parent = _list.transform;
        entryRoot.transform.localPosition = Vector3.zero;
        return entryRoot;
    }

    private void ClearList()
    {
        // Hides the message first so the reused entry is out of the list before the remaining
        // children are destroyed.
        HideSpecialTextEntry();
        _list.DestroyAndClearAllChildren();
    }

    /// <summary>
    /// Rebuilds the layout, then resets the draggable element: ResetAndStayStill when stayStill is
    /// true, Reset otherwise.
    /// </summary>
    private void RefreshList(bool stayStill = true)
    {
        _list.Rebuild();
        if (stayStill)
        {
            _draggableElement.ResetAndStayStill();
        }
        else
        {
            _draggableElement.Reset();
        }
    }

    private bool IsFriendScopeToggled()
    {
        // The first button in the scope group is friends scope; any other selection means global
        // scope.
        return _scopeButtonsGroup.SelectedIndex == 0;
    }

    #region Data structure

    /// <summary>
    /// One cached row. Score is display text that already carries the board's suffix, and Rank
    /// drives the "..." gaps on replay.
    /// </summary>
    class LeaderboardEntryData
    {
        public string Name;
        public string Score;
        public int Rank;

        public LeaderboardEntryData(int rank, string name, string score)
        {
            Rank = rank;
            Name = name;
            Score = score;
        }
    }

    /// <summary>
    /// Per-board settings and caches. Name becomes the page title, and ScoreSuffix is passed to
    /// SocialAdapter and appended to around-player scores. Friends and global rankings are cached
    /// separately.
    /// </summary>
    class LeaderboardData
    {
        public string Name;
        public string ScoreSuffix;

        public List<LeaderboardEntryData> FriendsRanking;
        public List<LeaderboardEntryData> GlobalRanking;

        public LeaderboardData(string name, string scoreSuffix)
        {
            Name = name;
            ScoreSuffix = scoreSuffix;

            FriendsRanking = new List<LeaderboardEntryData>();
            GlobalRanking = new List<LeaderboardEntryData>();
        }

    }

    #endregion

}
