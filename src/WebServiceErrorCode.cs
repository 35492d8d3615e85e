/// <summary>
/// Numeric web service error codes. None (0) is success and 1 is an unknown error. The 20001 to
/// 20009 range covers request, database, user, account-linking and name failures, and the 20401 to
/// 20402 range covers redeem codes.
/// </summary>
public enum WebServiceErrorCode : int
{
    None                        = 0,
    UnknownError                = 1,
    IllegalReqeust              = 20001,
    DatabaseError               = 20002,
    UserNotExisting             = 20003,
    GameCenterAlreadyConnected  = 20004,
    WeiboAlreadyConnected       = 20005,
    NameAlreadyTaken            = 20008,
    DeviceAlreadyConnected      = 20009,
    InvalidRedeemCode           = 20401,
    ExpiredRedeemCode           = 20402,
}
