/*
 * Runs a command string through /bin/bash -c, waits for it to end, and hands back its captured
 * stdout and stderr through the ref arguments; RunCmdAndWait2 also returns the exit code.
 */
using System.Diagnostics;

namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Utils
{
    internal static class CommandUtil
    {
        public static void RunCmdAndWait(string cmd, ref string output, ref string error)
        {
            RunCmdAndWait2(cmd, "", ref output, ref error);
        }

        public static int RunCmdAndWait2(string cmd, string workingDir, ref string output, ref string error)
        {
            var info = new ProcessStartInfo("/bin/bash")
            {
                WorkingDirectory = workingDir, RedirectStandardOutput = true, RedirectStandardError = true
            };
            info.ArgumentList.Add("-c");
            info.ArgumentList.Add(cmd);
            using var process = Process.Start(info);
            // Stderr is read in the background while stdout is drained here, so a child that fills
            // either pipe cannot block both sides.
            var errorTask = process.StandardError.ReadToEndAsync();
            output = process.StandardOutput.ReadToEnd();
            error = errorTask.Result;
            process.WaitForExit();
            return process.ExitCode;
        }
    }
}
