/*
 * Shows the player's server-stored messages as rows in a scrolling list inside a draggable
 * container. ReloadList runs on every enable: it clears the list, shows one reusable text row as a
 * status line and asks RequestStub for the messages. On success the JSON array is parsed into
 * RequestMessage objects, which are kept in _inboxEntryCache and turned into row views. Each row's
 * button deletes its message on the server and, once that succeeds, drops it from the cache and
 * the list. Closing hides the window and reports plain unread messages as read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Garlalor.Utils;
using Garlalor.WarriorMonk;

public class InboxWindow : MonoBehaviour 
{
    /// <summary>
    /// Parent that holds the status row while it is out of the list; it is also reset after each
    /// rebuild.
    /// </summary>
    [SerializeField] private DraggableElement _draggableElement;
    [SerializeField] private Element2D _list;
    [SerializeField] private InboxEntryView _entryViewPrefab;
    [SerializeField] private tk2dUIItem _closeButton;
    [SerializeField] private AudioClip _getItemAudio;

    /// <summary>
    /// Single status row, made once in Awake and reused for the loading, error and not-logged-in
    /// texts. It is moved between _list and _draggableElement instead of being destroyed.
    /// </summary>
    private Element2D _textEntry;
    /// <summary>
    /// True while _textEntry is parented to _list and registered as one of its children.
    /// </summary>
    private bool _isTextEntryDisplayed;
    /// <summary>
    /// Null until Awake has run; members that can be called before Awake call it themselves.
    /// </summary>
    private List<RequestMessage> _inboxEntryCache;

    /// <summary>
    /// Starts at negative infinity, so before the first logged-in reload the time since the last
    /// reload is infinitely large.
    /// </summary>
    private float _lastReloadTime = float.NegativeInfinity;
    public float LastReloadTime { get { return _lastReloadTime; } }
    public void ReloadList()
    {
        // Guards a call made before Unity has run Awake; Awake's own null check then turns the
        // later engine call into a no-op.
        if (_inboxEntryCache == null)
        {
            Awake();
        }

        ClearList();
        // When the player is not logged in, this same row's text is replaced at once by the
        // not-logged-in message.
        AddTextEntry(LocalizedStrings.LOADING_MESSAGES);
        RefreshList();
        if (PlayerPreservation.IsPlayerLoggedIn)
        {
            BeginLoading();
            _lastReloadTime = Time.realtimeSinceStartup;
            // Unity's overloaded equality reports a destroyed window as null, so a response that
            // arrives after the window is gone is dropped.
            RequestStub.RetrieveRequests(PlayerPreservation.UserNetworkID,
                (string res) => { if (this != null) { OnRetrieveMessagesSucceeded(res); } },
                (string error) => { if (this != null) { AddTextEntry(LocalizedStrings.MESSAGE_NETWORK_ERROR); RefreshList(); EndLoading(); } });
        }
        else
        {
            AddTextEntry(LocalizedStrings.MESSAGE_NOT_LOGIN);
        }
    }

    public int UnreadMessageCount
    {
        get
        {
            if (_inboxEntryCache == null)
            {
                Awake();
            }

            // Counts only what the last successful load cached. For example, three cached entries
            // with two unread give 2.
            int unreadMsgCount = 0;
            for (int i = 0; i < _inboxEntryCache.Count; i++)
            {
                if (_inboxEntryCache[i].Unread)
                {
                    unreadMsgCount++;
                }
            }

            return unreadMsgCount;
        }
    }

    public void Popup()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Awake()
    {
        if (_inboxEntryCache != null)
        {
            return;
        }

        _inboxEntryCache = new List<RequestMessage>();
        CreateTextEntry();
    }

    private void OnEnable()
    {
        ReloadList();
        _closeButton.OnClick += HideAndMarkAllMessagesAsRead;
        // Blocks the quit dialog while the inbox is open; OnDisable restores it.
        MonoSingleton<Preload>.Instance.AllowToPopupQuitDialog = false;
    }

    private void OnDisable()
    {
        _closeButton.OnClick -= HideAndMarkAllMessagesAsRead;
        MonoSingleton<Preload>.Instance.AllowToPopupQuitDialog = true;
    }

    private void CreateTextEntry()
    {
        // Created inactive under _draggableElement, so it is not part of _list until AddTextEntry
        // moves it in.
        GameObject entryViewGameObject = Instantiate(_entryViewPrefab.gameObject) as GameObject;
        entryViewGameObject.transform.parent = _draggableElement.transform;
        _textEntry = entryViewGameObject.GetComponent<Element2D>();
        entryViewGameObject.SetActive(false);
    }

    private void AddTextEntry(string text)
    {
        // Only the first call moves the row into the list; later calls only change its text, so an
        // error replaces the loading text instead of adding a row.
        if (!_isTextEntryDisplayed)
        {
            _textEntry.transform.parent = _list.transform;
            _textEntry.transform.localPosition = Vector3.zero;
            _textEntry.gameObject.SetActive(true);
            _list.AddChildElement(_textEntry);
            _isTextEntryDisplayed = true;
        }

        _textEntry.GetComponent<InboxEntryView>().SetAsTextEntry(text);
    }

    private void AddInboxEntry(RequestMessage requestMessage)
    {
        GameObject entryViewGameObject = CreateEntry();
        InboxEntryView inboxEntryView = entryViewGameObject.GetComponent<InboxEntryView>();
        if (requestMessage.NeedPlayerToHandle)
        {
            // show accept button
            inboxEntryView.SetAsInboxEntry(requestMessage.SenderName, requestMessage.Message, requestMessage.SentTime, requestMessage.Unread, LocalizedStrings.ACCEPT, () => 
            {
                RequestStub.DeleteRequest(PlayerPreservation.UserNetworkID, requestMessage.MessageID, 
                (string res) =>
                {
                    // Runs only in the success callback, so the cache, the list and HandleRequest
                    // are touched only after the server confirms the delete.
                    _inboxEntryCache.Remove(requestMessage);
                    _list.RemoveChildElement(entryViewGameObject.GetComponent<Element2D>());
                    PlatformUtil.DestroyObject(entryViewGameObject);
                    _list.Rebuild();
                    requestMessage.HandleRequest();
                    MonoSingleton<AudioManager>.Instance.PlayUIAudio(_getItemAudio);
                });
            });
        }
        else
        {
            // show delete button
            inboxEntryView.SetAsInboxEntry(requestMessage.SenderName, requestMessage.Message, requestMessage.SentTime, requestMessage.Unread, LocalizedStrings.DELETE, () =>
            {
                RequestStub.DeleteRequest(PlayerPreservation.UserNetworkID, requestMessage.MessageID,
                (string res) =>
                {
                    _inboxEntryCache.Remove(requestMessage);
                    _list.RemoveChildElement(entryViewGameObject.GetComponent<Element2D>());
                    PlatformUtil.DestroyObject(entryViewGameObject);
                    _list.Rebuild();
                });
            });
        }
        // Registers the row with the list; positions are laid out when the list is rebuilt.
        _list.AddChildElement(inboxEntryView.GetComponent<Element2D>());
    }

    private GameObject CreateEntry()
    {
        GameObject entryViewGameObject = Instantiate(_entryViewPrefab.gameObject) as GameObject;
        entryViewGameObject.transform.parent = _list.transform;
        entryViewGameObject.transform.localPosition = Vector3.zero;

        return entryViewGameObject;
    }

    private void ClearList()
    {
        // Moves the status row out first, so it survives the destruction of the list's children.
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
    /// Every call in this class uses the default, which keeps the scroll position still.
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

    private void OnRetrieveMessagesSucceeded(string requestsData)
    {
        // Removes the loading row before the rows are built. If the payload is not a JSON array,
        // the cache keeps its old contents while the list stays empty.
        ClearList();
        List<object> deserializedList = MiniJSON.Json.Deserialize(requestsData) as List<object>;
        if (deserializedList != null)
        {
            _inboxEntryCache.Clear();
            for (int i = 0; i < deserializedList.Count; i++)
            {
                Dictionary<string, object> requestEntry = deserializedList[i] as Dictionary<string, object>;
                string messageID = requestEntry["_id"].ToString();                
                string senderName = requestEntry["sender"].ToString();
                string message = requestEntry["message"].ToString();
                string time = requestEntry["createdAt"].ToString();
                // MiniJSON yields a bool whose text is "True" or "False", and bool.Parse accepts
                // both.
                bool unread = bool.Parse(requestEntry["unread"].ToString());
                // An entry without a "data" key is a plain Message. Only non-Message types read
                // "data" again, so that key is present whenever it is read.
                RequestType requestType = requestEntry.ContainsKey("data") ? RequestMessage.ParseTypeFromJson(requestEntry["data"].ToString()) : RequestType.Message;

                RequestMessage requestMsg = new RequestMessage(requestType, false) { MessageID = messageID, Message = message, SenderName = senderName, SentTime = time, Unread = unread };
                if (requestType != RequestType.Message)
                {
                    requestMsg.ParseData(requestEntry["data"].ToString());
                }

                _inboxEntryCache.Add(requestMsg);
                AddInboxEntry(requestMsg);
            }
        }

        RefreshList();
        EndLoading();
    }

    private void BeginLoading()
    {
    }

    private void EndLoading()
    {
    }

    private void HideAndMarkAllMessagesAsRead()
    {
        Hide();

        List<object> messages = new List<object>();
        // Only plain messages are marked here; other request types stay unread until they are
        // accepted or deleted.
        foreach (RequestMessage requestMsg in _inboxEntryCache)
        {
            if (requestMsg.Unread && requestMsg.Type == RequestType.Message)
            {
                // The cache is updated before and regardless of the server call, so
                // UnreadMessageCount drops immediately.
                requestMsg.Unread = false;
                messages.Add(requestMsg.MessageID);
            }
        }

        if (PlayerPreservation.IsPlayerLoggedIn && messages.Count > 0)
        {
            // The IDs are sent as a JSON array string, and the response is ignored.
            RequestStub.MarkRequestsAsRead(PlayerPreservation.UserNetworkID, MiniJSON.Json.Serialize(messages), (string res) => { });
        }
    }
}
