/*
 * A request message with a JSON payload. The constructor picks a handler from
 * RequestDelegateFactory by type, ParseTypeFromJson reads the "type" key to choose that type, and
 * ParseData then fills Quantity and Subdata. HandleRequest applies the handler only when IsOut is
 * false, and StringifyData writes the reverse form.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class RequestMessage
{
    #region Public Properties
    public bool IsOut;
    public RequestType Type;
    public int Quantity;
    public string Subdata;
    public string MessageID;
    public string Message;

    public string SenderName;
    public string SentTime;
    public bool Unread;
    #endregion

    #region Private Data Members
    /// <summary>
    /// Set once in the constructor; assigning Type later does not change which handler runs.
    /// </summary>
    private IRequestDelegate _delegate;
    #endregion

    #region Constructor
    public RequestMessage(RequestType type, bool isOut)
    {
        IsOut = isOut;
        Type = type;
        _delegate = RequestDelegateFactory.Create(type);
    }
    #endregion

    #region Static Method
    public static RequestType ParseTypeFromJson(string jsonStr)
    {
        // Input that cannot be parsed, that lacks "type", or that carries an unknown type string
        // falls back to Message.
        RequestType type = RequestType.Message;
        object obj = Json.Deserialize(jsonStr);
        if (obj != null)
        {
            Dictionary<string, object> dic = obj as Dictionary<string, object>;
            if (dic != null && dic.ContainsKey("type"))
            {
                // The "as string" cast gives null for non-string values, and a null switch value
                // goes to default.
                string subdata = dic["type"] as string;
                switch (subdata)
                {
                    case "life":
                        type = RequestType.Life;
                        break;
                    case "gem":
                        type = RequestType.Gem;
                        break;
                    case "coin":
                        type = RequestType.Coin;
                        break;
                    case "pack":
                        type = RequestType.Pack;
                        break;
                    default:
                        break;
                }
            }
        }
        return type;
    }
    #endregion

    #region Public Properties
    public bool NeedPlayerToHandle
    {
        get
        {
            return _delegate.NeedPlayerToHandle;
        }
    }
    #endregion

    #region Public Methods
    public string StringifyData()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // Lowercase names match the strings ParseTypeFromJson accepts; for example, Gem becomes
        // "gem". Message becomes "message", which reads back as Message through the default case.
        dic.Add("type", Type.ToString().ToLower());
        // Zero or negative quantities are left out, so ParseData leaves Quantity unchanged for
        // such messages.
        if (Quantity > 0)
        {
            dic.Add("quantity", Quantity);
        }
        if (!string.IsNullOrEmpty(Subdata))
        {
            dic.Add("subdata", Subdata);
        }
        return Json.Serialize(dic);
    }

    public void ParseData(string jsonStr)
    {
        Dictionary<string, object> dic = Json.Deserialize(jsonStr) as Dictionary<string, object>;
        if (dic != null)
        {
            if (dic.ContainsKey("quantity"))
            {
                // MiniJSON returns whole numbers as long, so the unbox has to go through long
                // before narrowing to int. A fractional value comes back as double and would throw
                // here.
                Quantity = (int)(long)dic["quantity"];
            }
            if (dic.ContainsKey("subdata"))
            {
                Subdata = dic["subdata"].ToString();
            }
        }
    }

    public void HandleRequest()
    {
        // Outgoing messages are never applied to the local player.
        if (!IsOut)
        {
            _delegate.HandleRequest(this);
        }
    }
    #endregion
}
