/*
 * A handler type for events whose arguments carry one typed value.
 */
namespace Foundation.Common
{
    public delegate void ValueEventHandler<T>(object? sender, ValueEventArgs<T> e);
}
