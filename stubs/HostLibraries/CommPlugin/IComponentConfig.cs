// Stand-in for the host's plug-in registration contract.
namespace CommPlugin
{
    public interface IComponentConfig
    {
        string ComponentName { get; }
        string ComponentVersion { get; }
        void ComponentRegister(IAppContext context, out Service component);
    }
}
