using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Agent;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Config;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Utils;
using CommPlugin.Data;
using Xunit;

namespace RemoteDebug.Tests
{
    // Against the board's stand-ins: sshd from stubs/board-ssh.sh, and the debug agent started here.
    [Collection("config.json")]
    [System.Runtime.Versioning.SupportedOSPlatform("linux")]
    public class BoardTests
    {
        /// <summary>
        /// Runs once, before the first test here, and starts one agent on the port in config.json
        /// for the whole class.
        /// </summary>
        static BoardTests()
        {
            new DebugAgent().Start(GlobalConfiguration.Load(TestHost.MetaFile("config.json")).ServerPort);
        }

        private static UIResponse Connect(TestHost host, string password)
        {
            return host.Request(6, new ConnectBoardS { ServerIp = "127.0.0.1", UserName = "board", PassWord = password });
        }

        private static TestHost Connected()
        {
            var host = new TestHost();
            Assert.Equal(new byte[] { 0xAA }, Connect(host, "board").Data);
            return host;
        }

        private static (string local, string board) SendScript(TestHost host, string script)
        {
            // Mode 0b111_101_101 is octal 755 (owner rwx, others r-x), so the board copy can be
            // executed.
            var local = Path.Combine(Directory.CreateTempSubdirectory().FullName, "task.sh");
            File.WriteAllText(local, "#!/bin/sh\n" + script + "\n");
            File.SetUnixFileMode(local, (UnixFileMode)0b111_101_101);
            var board = $"/tmp/remotedebug-{Guid.NewGuid():N}.sh";
            var message = new SendFilesS();
            message.Files.Add(new SendFileItem { LocalPath = local, BoardPath = board });
            Assert.Equal(new byte[] { 0xAA }, host.Request(2, message).Data);
            return (local, board);
        }

        private static TestHost StartDebug(string script)
        {
            var host = Connected();
            var (local, board) = SendScript(host, script);
            // ParamerStr is handed to the script, so $1 is hi in the scripts below.
            var started = host.Request(3, new StartDebugS { LocalFilePath = local, BoardFilePath = board, ParamerStr = "hi" });
            Assert.Equal(new byte[] { 0xAA }, started.Data);
            return host;
        }

        private static string Output(TestHost host)
        {
            // Waits for the next function 10 answer, skipping answers for other functions, and
            // decodes one output line from it.
            return DataUtil.ProtoBufDeserialize<DebugOutputR>(host.WaitFor(10).Data).outputLine;
        }

        [Fact]
        public void ConnectBoardSavesTheConfigAndLogsIn()
        {
            var host = new TestHost();
            // A wrong password fails with -3006 before the right one succeeds on the same host.
            Assert.Equal(-3006, TestHost.ErrorCode(Connect(host, "wrong")));
            Assert.Equal(new byte[] { 0xAA }, Connect(host, "board").Data);
            var saved = GlobalConfiguration.Load(TestHost.MetaFile("config.json"));
            Assert.Equal(("127.0.0.1", "board", "board"), (saved.ServerIp, saved.UserName, saved.PassWord));
        }

        [Fact]
        public void SendFilesCopiesEachFileToTheBoard()
        {
            var host = Connected();
            var (local, board) = SendScript(host, "echo hi");
            Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(board));
            // An empty file list answers -3008.
            Assert.Equal(-3008, TestHost.ErrorCode(host.Request(2, new SendFilesS())));
        }

        [Fact]
        public void StartDebugRunsTheCheckedBoardCopyAndHandsOnItsOutput()
        {
            // read l keeps the task alive after printing, so its output arrives while it is still
            // running.
            var host = StartDebug("echo ready $1; read l");
            Assert.Equal("ready hi", Output(host));
            // A board file whose contents differ from the local file is refused with -3010.
            var differs = new StartDebugS { LocalFilePath = TestHost.MetaFile("config.json"), BoardFilePath = "/etc/hostname" };
            Assert.Equal(-3010, TestHost.ErrorCode(host.Request(3, differs)));
        }

        [Fact]
        public void DebugInputReachesTheTask()
        {
            var host = StartDebug("while read l; do echo \"echo:$l\"; done");
            host.Send(9, DataUtil.ProtoBufSerialize(new DebugInputS { inputLine = "hello" }));
            Assert.Equal("echo:hello", Output(host));
        }

        [Fact]
        public void StartDebugPidPollsThatProcess()
        {
            var host = Connected();
            // No process has pid int.MaxValue, so polling it answers -3012.
            Assert.Equal(-3012, TestHost.ErrorCode(host.Request(8, new StartDebugPidS { targetPid = int.MaxValue })));
            using var sleep = Process.Start("sleep", "30");
            Assert.Equal(new byte[] { 0xAA }, host.Request(8, new StartDebugPidS { targetPid = sleep.Id }).Data);
            // While sleep lives, no status answer may come within 2 seconds; after the kill,
            // function 7 reports -3011.
            Assert.Throws<TimeoutException>(() => host.WaitFor(7, 2));
            sleep.Kill();
            Assert.Equal(-3011, TestHost.ErrorCode(host.WaitFor(7)));
        }

        [Fact]
        public void StopDebugKillsTheTaskAndAnswers()
        {
            // $$ prints the shell's own pid, so the test can watch that process in /proc.
            var host = StartDebug("echo $$; read l");
            var pid = int.Parse(Output(host));
            // Stop carries no data, and the process folder must then vanish within 5000 ms.
            host.Send(4, null);
            Assert.True(host.WaitFor(4).isSuccess);
            Assert.True(SpinWait.SpinUntil(() => !Directory.Exists("/proc/" + pid), 5000));
        }

        [Fact]
        public void StatusAnswers3011OnceTheTaskHasEnded()
        {
            var host = StartDebug("echo done");
            // The script ends at once, and WaitFor drops its function 10 output answer while
            // waiting for the status answer.
            Assert.Equal(-3011, TestHost.ErrorCode(host.WaitFor(7)));
        }
    }
}
