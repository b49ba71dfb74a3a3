/*
 * Which part of a moment a DateTimeInputComponent asks for.
 */
namespace Velranex.RecursiveInput.Shared
{
    public enum DateTimeInputType
    {
        Date,
        DateTime,
        Time
    }
}
