/*
 * Two data categories, normal or secure; nothing here attaches behaviour to them.
 */
namespace Root
{
    public enum DataType
    {
        Normal,
        Secure
    }
}
