namespace Velranex.RecursiveInput.Shared
{
    /// <summary>
    /// Layout of a container: List, TabPanel and Grid for a plain container; Accordion, Tab and
    /// Grid for a multi-container's groups.
    /// </summary>
    public enum ContainerDisplayType
    {
        List,
        TabPanel,
        Grid,
        Accordion,
        Tab
    }
}
