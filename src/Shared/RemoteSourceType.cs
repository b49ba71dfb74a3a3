namespace Velranex.RecursiveInput.Shared
{
    /// <summary>
    /// Where a remote list takes its items from: Business entities served by IBaseService, or the
    /// users served by IUserService.
    /// </summary>
    public enum RemoteSourceType
    {
        Business,
        User
    }
}
