// Stand-in for the host's context handed to a plug-in; the plug-in calls nothing on it.
namespace CommPlugin
{
    public interface IAppContext
    {
    }
}
