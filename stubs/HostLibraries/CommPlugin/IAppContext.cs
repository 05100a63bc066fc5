namespace CommPlugin
{
    // Stand-in for the host's context handed to a plug-in; the plug-in calls nothing on it.
    public interface IAppContext
    {
    }
}
