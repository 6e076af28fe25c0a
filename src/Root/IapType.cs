/*
 * Three purchase kinds: consumable, non-consumable and subscription.
 */
namespace Root
{
    public enum IapType
    {
        Consume,
        NonConsume,
        Subscription
    }
}
