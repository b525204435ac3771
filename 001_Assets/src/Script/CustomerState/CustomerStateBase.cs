/*
 * Base for every customer state; it keeps the Customer that the state drives.
 */
using UnityEngine;
using Framework;

public abstract class CustomerStateBase : StateBase
{
    protected Customer Customer;

    public CustomerStateBase(Customer customer)
    {
        this.Customer = customer;
    }
}
