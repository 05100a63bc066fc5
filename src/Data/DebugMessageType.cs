/*
 * Request function numbers; the values run 1 to 6 and then jump to 8 and 9, skipping 7.
 */
namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data
{
    //界面请求的功能号
    public enum DebugMessageType
    {
        CompileCommand = 1,
        SendFiles = 2,
        StartDebug = 3,
        StopDebug = 4,
        GetDebugConfig = 5,
        ConnectBoard = 6,
        StartDebugPid = 8,
        DebugInput = 9
    }
}
