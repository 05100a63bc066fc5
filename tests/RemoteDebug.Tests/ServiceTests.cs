/*
 * Checks the service requests that need no board: registration and its log, reading back
 * config.json, running a compile command, and rejecting undecodable data. Each test builds a fresh
 * TestHost and inspects the answer for the function it sent.
 */
using System.IO;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Config;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Utils;
using CommPlugin.Data;
using Xunit;

namespace RemoteDebug.Tests
{
    /// <summary>
    /// Shares the config.json collection with BoardTests, so xUnit does not run the two classes in
    /// parallel and their writes to that file do not overlap.
    /// </summary>
    [Collection("config.json")]
    public class ServiceTests
    {
        [Fact]
        public void RegistersAndLogsIntoAnalysisLog()
        {
            var host = new TestHost();
            Assert.Equal("RemoteDebugService", host.Config.ComponentName);
            Assert.NotEmpty(host.Config.ComponentVersion);
            host.Service.Open();
            // FileShare.ReadWrite lets the log be opened even while another handle may still be
            // writing to it.
            using var log = new FileStream(TestHost.MetaFile("analysis.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            Assert.Contains("Analysis service instance started.", new StreamReader(log).ReadToEnd());
        }

        [Fact]
        public void GetDebugConfigAnswersConfigJson()
        {
            var config = GlobalConfiguration.Load(TestHost.MetaFile("config.json"));
            config.ServerIp = "127.0.0.1";
            config.UserName = "tester";
            config.PassWord = "secret";
            config.Flush(TestHost.MetaFile("config.json"));
            // The request body is an empty GetDebugConfigR, and the answer carries the values just
            // flushed.
            var answer = new TestHost().Request(5, new GetDebugConfigR());
            var read = DataUtil.ProtoBufDeserialize<GetDebugConfigR>(answer.Data);
            Assert.Equal(("127.0.0.1", "tester", "secret"), (read.ServerIp, read.UserName, read.PassWord));
        }

        [Fact]
        public void CompileCommandRunsInItsFolderAndAnswersItsError()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var host = new TestHost();
            // The relative out.txt lands in dir, which shows that the command runs in Path.
            var built = host.Request(1, new CompileCommandS { CompileCommand = "printf built > out.txt", Path = dir });
            Assert.Equal(new byte[] { 0xAA }, built.Data);
            Assert.Equal("built", File.ReadAllText(Path.Combine(dir, "out.txt")));
            // Output on stderr alone, from a command that succeeds, still answers success.
            var warned = host.Request(1, new CompileCommandS { CompileCommand = "echo 'warning: unused variable' >&2", Path = dir });
            Assert.Equal(new byte[] { 0xAA }, warned.Data);
            // cat fails on the missing file, and the answer comes back with -3007 and an errorStr
            // that names the file.
            var failed = host.Request(1, new CompileCommandS { CompileCommand = "cat missing.c", Path = dir });
            Assert.Equal(-3007, TestHost.ErrorCode(failed));
            Assert.Contains("missing.c", DataUtil.ProtoBufDeserialize<UIErrorMessageR>(failed.Data).errorStr);
        }

        [Fact]
        public void UnparsableDataAnswers3003()
        {
            var host = new TestHost();
            // Two 0xFF bytes are not a valid message, so Send is used directly rather than
            // Request.
            host.Send(1, new byte[] { 0xFF, 0xFF });
            Assert.Equal(-3003, TestHost.ErrorCode(host.WaitFor(1)));
        }
    }
}
