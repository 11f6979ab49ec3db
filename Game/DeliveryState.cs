/// <summary>配送单的状态（Delivery.State），数值与服务器一致</summary>
public enum DeliveryState
{
    /// <summary>等待派送</summary>
    Initial = 0,
    /// <summary>已接单</summary>
    Accepted = 1,
    /// <summary>已取货</summary>
    TakedGoods = 2,
    /// <summary>配送中</summary>
    Sent = 3,
}
