using System.Collections.Generic;

/// <summary>
/// One customer made outside the day's list (the VIP): who comes, how many of each item, the
/// orders and the XP paid for serving them.
/// </summary>
public class CustomerOrderDetails
{
    public CUSTOMER_TYPE customerType;

    public int qty;

    public List<Order> order;

    public int XP_RewardFor_Customer;
}
