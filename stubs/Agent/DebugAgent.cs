// Stand-in for the board's debug agent (a device): a TCP server on 127.0.0.1 and the ServerPort of
// config.json. It answers each framed UIRequest with a framed UIResponse, runs the debug tasks as
// real processes (no gdbserver), and hands their stdout lines to the output polls.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Config;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Utils;
using CommPlugin;
using CommPlugin.Data;
using ProtoBuf;

namespace Agent
{
    public class DebugAgent
    {
        private readonly ConcurrentDictionary<int, Process> _tasks = new ConcurrentDictionary<int, Process>();
        private readonly ConcurrentDictionary<int, ConcurrentQueue<string>> _outputs =
            new ConcurrentDictionary<int, ConcurrentQueue<string>>();

        public static void Main()
        {
            var config = GlobalConfiguration.Load(Path.Combine(AppContext.BaseDirectory, "Meta", "remotedebug", "config.json"));
            new DebugAgent().Start(config.ServerPort);
            Console.WriteLine($"debug agent listening on 127.0.0.1:{config.ServerPort}");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    UIRequest request;
                    while ((request = Serializer.DeserializeWithLengthPrefix<UIRequest>(stream, PrefixStyle.Fixed32)) != null)
                    {
                        var response = Answer(request);
                        if (response != null)
                        {
                            Serializer.SerializeWithLengthPrefix(stream, response, PrefixStyle.Fixed32);
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("connection ended: " + e.Message);
                }
            }
        }

        private UIResponse Answer(UIRequest request)
        {
            if (request.serviceId == 0)
            {
                return UIMessageUtil.PackResponse(request, true, null);
            }
            switch ((ControllerMessageType)request.functionId)
            {
                case ControllerMessageType.CheckTargetFile:
                {
                    var check = DataUtil.ProtoBufDeserialize<CheckTargetFileS>(request.Data);
                    return UIMessageUtil.PackResponse(request,
                        File.Exists(check.targetFile) && DataUtil.GetMD5HashFromFile(check.targetFile) == check.Md5sum, null);
                }
                case ControllerMessageType.StartDebugTask:
                {
                    var start = DataUtil.ProtoBufDeserialize<StartDebugTaskS>(request.Data);
                    try
                    {
                        var process = Process.Start(new ProcessStartInfo(start.targetFile, start.Parameter ?? "")
                        {
                            RedirectStandardInput = true, RedirectStandardOutput = true
                        });
                        var lines = _outputs[process.Id] = new ConcurrentQueue<string>();
                        process.OutputDataReceived += (sender, e) => { if (e.Data != null) lines.Enqueue(e.Data); };
                        process.BeginOutputReadLine();
                        _tasks[process.Id] = process;
                        return UIMessageUtil.PackResponse(request, true,
                            DataUtil.ProtoBufSerialize(new StartDebugTaskR { Pid = process.Id }));
                    }
                    catch (Win32Exception e)
                    {
                        return UIMessageUtil.PackResponse(request, false, UIMessageUtil.PackErrorMessage(-1, e.Message));
                    }
                }
                case ControllerMessageType.StartDebugTaskPid:
                {
                    var pid = DataUtil.ProtoBufDeserialize<StartDebugTaskPidS>(request.Data).targetPid;
                    return IsRunning(pid)
                        ? UIMessageUtil.PackResponse(request, true, DataUtil.ProtoBufSerialize(new StartDebugTaskPidR { Pid = pid }))
                        : UIMessageUtil.PackResponse(request, false, UIMessageUtil.PackErrorMessage(-1, $"no process {pid}"));
                }
                case ControllerMessageType.DebugTaskStatus:
                    return UIMessageUtil.PackResponse(request,
                        IsRunning(DataUtil.ProtoBufDeserialize<DebugTaskStatusS>(request.Data).Pid), null);
                case ControllerMessageType.DebugTaskOutput:
                {
                    var poll = DataUtil.ProtoBufDeserialize<DebugTaskOutputS>(request.Data);
                    var taken = new List<string>();
                    if (_outputs.TryGetValue(poll.taskPid, out var lines))
                    {
                        while (lines.TryDequeue(out var line))
                        {
                            taken.Add(line);
                        }
                    }
                    return UIMessageUtil.PackResponse(request, taken.Count > 0, DataUtil.ProtoBufSerialize(new DebugTaskOutputR
                    {
                        outputLine = string.Join("\n", taken), outputNum = taken.Count,
                        servicesId = poll.servicesId, taskPid = poll.taskPid
                    }));
                }
                case ControllerMessageType.DebugTaskInput:
                {
                    var input = DataUtil.ProtoBufDeserialize<DebugTaskInputS>(request.Data);
                    if (_tasks.TryGetValue(input.taskPid, out var task))
                    {
                        task.StandardInput.WriteLine(input.inputLine);
                        task.StandardInput.Flush();
                    }
                    return null;
                }
                case ControllerMessageType.StopDebugTask:
                {
                    var pid = DataUtil.ProtoBufDeserialize<StopDebugTaskS>(request.Data).Pid;
                    if (IsRunning(pid))
                    {
                        Process.GetProcessById(pid).Kill();
                    }
                    return UIMessageUtil.PackResponse(request, true, null);
                }
                default:
                    return null;
            }
        }

        private static bool IsRunning(int pid)
        {
            try
            {
                return !Process.GetProcessById(pid).HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
