/*
 * Shows the logged-in player's friends as a scrollable list and lets the player send each friend a
 * message or a one-life gift. RoloadFriends clears the list, shows a status line in a reusable
 * text entry and asks FriendsStub for the friends. The success callback parses a JSON array of
 * names into _friendsCache and one entry view per name, then rebuilds the list. _isLoadingFriends
 * is true between BeginLoading and EndLoading, and the Weibo import button is ignored during that
 * time. The static NeedToRefresh flag lets other code ask for a reload the next time the page is
 * enabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Garlalor.WarriorMonk;
using Garlalor.Localization;
using OpenSource;
using MiniJSON;

public class FriendsPage : MonoBehaviour
{
    [SerializeField]
    private DraggableElement _draggableElement;
    [SerializeField]
    private Element2D _list;
    [SerializeField]
    private FriendEntryView _entryViewPrefab;
    [SerializeField]
    private tk2dUIItem _connectWeiboButton;
    [SerializeField]
    private LoginController _loginController;
    [SerializeField]
    private PlayerProfileWindow _playerProfileWindow;
    [SerializeField]
    private MessageComposeWindow _messageComposeWindow;
    
    /// <summary>
    /// A single entry view that is moved rather than destroyed: it sits inactive under
    /// _draggableElement when hidden and inside _list when shown, and _isTextEntryDisplayed records
    /// which.
    /// </summary>
    private Element2D _textEntry;
    private bool _isTextEntryDisplayed = false;
    private bool _isLoadingFriends = false;
    /// <summary>
    /// Null until Awake runs, so RoloadFriends calls Awake itself to get a cache and text entry
    /// even before the component has awoken.
    /// </summary>
    private HashSet<string> _friendsCache;

    /// <summary>
    /// Read and reset by OnEnable, so setting it true causes exactly one reload the next time the
    /// page is enabled.
    /// </summary>
    public static bool NeedToRefresh { get; set; }

    /// <summary>
    /// Invoked only after a retrieve whose response parses as a JSON array, once every entry has
    /// been added.
    /// </summary>
    public Action OnFriendsLoad { get; set; }

    /// <summary>
    /// Case-sensitive comparison with the stored user name; a null userName throws because Equals
    /// is called on it.
    /// </summary>
    public bool IsMe(string userName)
    {
        return userName.Equals(PlayerPreservation.UserName);
    }

    /// <summary>
    /// Reflects only the names from the last successful retrieve.
    /// </summary>
    public bool IsAFriend(string userName)
    {
        return _friendsCache.Contains(userName);
    }

    public void RoloadFriends()        
    {
        if (_friendsCache == null)
        {
            Awake();
        }
        ClearList();
        // The status line is shown and the list rebuilt before the request, so the loading text is
        // visible while waiting.
        AddSpecialEntry(LocalizedStrings.LOADING_FRIENDS);
        RefreshList();

        if (PlayerPreservation.IsPlayerLoggedIn)
        {
            // Both callbacks end with EndLoading, so the flag clears on success and on failure.
            BeginLoading();
            FriendsStub.RetrieveFriends(PlayerPreservation.UserNetworkID,
                friendsResult => OnRetrieveFriendsSucceeded(friendsResult),
                error =>
                { 
                    // Reuses the same text entry, so the loading text is replaced by the error
                    // text.
                    AddSpecialEntry(LocalizedStrings.MESSAGE_NETWORK_ERROR);
                    RefreshList();
                    EndLoading();
                });
        }
        else
        {
            AddSpecialEntry(LocalizedStrings.MESSAGE_NOT_LOGIN);
        }
    }

    private void Awake()
    {
        if (_friendsCache == null)
        {
            _friendsCache = new HashSet<string>();
            CreateTextEntry();
        }
    }

    private void OnEnable()
    {
        if (NeedToRefresh)
        {
            NeedToRefresh = false;
            RoloadFriends();
        }
        
        _connectWeiboButton.gameObject.SetActive(ShareAdapter.IsWeiboLoggedIn);
        // These subscriptions are removed in OnDisable, so repeated enable and disable cycles
        // leave only one handler each.
        _connectWeiboButton.OnClick += OnImportWeiboFriendsClicked;
        // A login that succeeds while the page is enabled triggers a Weibo import.
        LoginController.OnLoginSucceeded += ImportWeiboFriends;
    }

    private void OnDisable()
    {
        _connectWeiboButton.OnClick -= OnImportWeiboFriendsClicked;
        LoginController.OnLoginSucceeded -= ImportWeiboFriends;
    }
    
    /// <summary>
    /// When the player is not logged in this opens the login window, and a later successful login
    /// reaches ImportWeiboFriends through LoginController.OnLoginSucceeded.
    /// </summary>
    private void OnImportWeiboFriendsClicked()
    {
        if (!_isLoadingFriends)
        {
            if (PlayerPreservation.IsPlayerLoggedIn)
            {
                ImportWeiboFriends();
            }
            else
            {
                _playerProfileWindow.ShowLoginWindow();
            }
        }
    }

    private void ImportWeiboFriends()
    {
        if (ShareAdapter.IsWeiboLoggedIn)
        {
            // On completion the friends are reloaded, so newly imported friends appear in the
            // list.
            LoginController.ImportWeiboFriends(() => 
            {
                RoloadFriends();
            });
        }
    }

    private void CreateTextEntry()
    {
        var entry = Instantiate(_entryViewPrefab.gameObject) as GameObject;
        // Kept inactive under the draggable element, outside _list, until AddSpecialEntry moves it
        // in.
        entry.transform.parent = _draggableElement.transform;
        _textEntry = entry.GetComponent<Element2D>();
        entry.SetActive(false);
    }

    private void AddSpecialEntry(string text)
    {
        // Only the first call moves the entry into the list; later calls only change its text, so
        // the list holds at most one status line.
        if (!_isTextEntryDisplayed)
        {
            _textEntry.transform.parent = _list.transform;
            _textEntry.transform.localPosition = Vector3.zero;
            _textEntry.gameObject.SetActive(true);
            _list.AddChildElement(_textEntry);
            _isTextEntryDisplayed = true;
        }
        _textEntry.GetComponent<FriendEntryView>().SetAsTextEntry(text);
    }

    private void AddFriendEntry(string friendName)
    {
        GameObject entry = CreateEntry();
        FriendEntryView entryView = entry.GetComponent<FriendEntryView>();
        entryView.SetAsFriendsEntry(
            friendName, 
            () => { OnSendMessageClicked(entryView); }, 
            () => { OnSendLifeClicked(entryView); });
        
        if (!PlayerLivesManager.CanSendGiftToFriend(friendName))
        {
            entryView.HideGiftButton();
        }
        _list.AddChildElement(entryView.GetComponent<Element2D>());
    }

    private void OnSendMessageClicked(FriendEntryView entryView)
    {
        _messageComposeWindow.Show(gameObject, entryView.Name, "test message compose");
    }

    /// <summary>
    /// Checks the overall gift limit, then sends a Life request with quantity 1; on success the
    /// row's gift button is hidden and ConsumeImplicitLife records the gift, while network failure
    /// goes to AlertUtil.AlertNetworkError.
    /// </summary>
    private void OnSendLifeClicked(FriendEntryView entryView)
    {
        if (PlayerLivesManager.CanSendGiftToFriends())
        {
            var giftRequest = new RequestMessage(RequestType.Life, true);
            giftRequest.Quantity = 1;
            RequestStub.SendReqeust( PlayerPreservation.UserNetworkID,
                entryView.Name,
                LocalizedStrings.MESSAGE_SEND_LIFE_TO_YOU,
                giftRequest.StringifyData(),
                false, 
                (result) =>
                {
                    entryView.HideGiftButton();
                    PlayerLivesManager.ConsumeImplicitLife(entryView.Name);
                },
                AlertUtil.AlertNetworkError);
        }
        else
        {
            // The alert text is formatted with GameConfig.Player_MaxImplicitLives.
            MonoSingleton<AlertManager>.Instance.AlertOk(string.Format("你每天最多只能赠送{0}点体力", GameConfig.Player_MaxImplicitLives), LocalizedStrings.OK);
        }
    }

    private GameObject CreateEntry()
    {
        GameObject entry = Instantiate(_entryViewPrefab.gameObject) as GameObject;
        // Placed at the list origin; the actual layout comes from _list.Rebuild.
        entry.transform.parent = _list.transform;
        entry.transform.localPosition = Vector3.zero;
        return entry;
    }

    private void ClearList()
    {
        // The text entry is detached first so DestroyAndClearAllChildren does not destroy the
        // reusable entry.
        RemoveTextEntry();
        _list.DestroyAndClearAllChildren();
    }

    private void RemoveTextEntry()
    {
        if (_isTextEntryDisplayed)
        {
            _textEntry.transform.parent = _draggableElement.transform;
            _textEntry.transform.localPosition = Vector3.zero;
            _textEntry.gameObject.SetActive(false);
            _list.RemoveChildElement(_textEntry);
            _isTextEntryDisplayed = false;
        }
    }

    /// <summary>
    /// Every caller here uses the default, so the draggable element is always reset with
    /// ResetAndStayStill.
    /// </summary>
    private void RefreshList(bool stayStill=true)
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

    /// <summary>
    /// A response of ["a","b"] clears the list, sets the cache to {a, b}, adds two rows and fires
    /// OnFriendsLoad. If the response does not parse as an array, the list is left empty and the
    /// old cache is kept.
    /// </summary>
    private void OnRetrieveFriendsSucceeded(string friendsData)
    {
        ClearList();
        var friends = Json.Deserialize(friendsData) as List<object>;

        if (friends != null)
        {
            _friendsCache.Clear();
            for (int i = 0; i < friends.Count; i++)
            {
                var friendName = friends[i] as string;
                _friendsCache.Add(friendName);
                AddFriendEntry(friendName);
            }

            if (OnFriendsLoad != null)
            {
                OnFriendsLoad();
            }
        }
        RefreshList();
        EndLoading();
    }

    private void BeginLoading()
    {
        _isLoadingFriends = true;
    }

    private void EndLoading()
    {
        _isLoadingFriends = false;
    }
}
