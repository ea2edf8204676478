/// <summary>
/// Names four operations with values zero to three: order_n, order_time, query and unsubscribe.
/// </summary>
public enum mmFunc {
    order_n,
    order_time,
    query,
    unsubscribe
}
