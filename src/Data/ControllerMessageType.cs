/*
 * Seven function numbers, 1 to 7 with no gap, each set explicitly rather than by position.
 */
namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data
{
    //开发板调试服务的功能号
    public enum ControllerMessageType
    {
        StartDebugTask = 1,
        CheckTargetFile = 2,
        DebugTaskStatus = 3,
        StopDebugTask = 4,
        StartDebugTaskPid = 5,
        DebugTaskOutput = 6,
        DebugTaskInput = 7
    }
}
