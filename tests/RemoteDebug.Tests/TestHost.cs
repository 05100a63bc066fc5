/*
 * Stands in for the host: it registers a RemoteDebugService, collects every answer the service
 * sends back in a blocking queue, and lets tests send raw or serialized requests and wait for the
 * answer to a given function.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Utils;
using CommPlugin;
using CommPlugin.Data;
using Xunit;

namespace RemoteDebug.Tests
{
    // Joins RemoteDebugService as the host does, and keeps its answers.
    internal class TestHost
    {
        /// <summary>
        /// Filled from DataBackEvent; the blocking queue lets WaitFor sleep until an answer
        /// arrives.
        /// </summary>
        private readonly BlockingCollection<UIResponse> _answers = new BlockingCollection<UIResponse>();
        public readonly IComponentConfig Config = new RemoteDebugService();
        public readonly Service Service;

        public TestHost()
        {
            Config.ComponentRegister(null, out Service);
            Service.DataBackEvent = (sender, response) => _answers.Add(response);
        }

        public static string MetaFile(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "Meta", "remotedebug", name);
        }

        public void Send(int functionId, byte[] data)
        {
            // Only functionId and Data are set, so serviceId and messageId stay 0.
            Service.Request(new UIRequest { functionId = functionId, Data = data });
        }

        public UIResponse Request<T>(int functionId, T message)
        {
            Send(functionId, DataUtil.ProtoBufSerialize(message));
            return WaitFor(functionId);
        }

        public UIResponse WaitFor(int functionId, int seconds = 15)
        {
            // Answers are taken in arrival order, and those for other functions are dropped for
            // good; each take waits up to seconds anew, so the whole wait can run longer.
            while (_answers.TryTake(out var answer, TimeSpan.FromSeconds(seconds)))
            {
                if (answer.functionId == functionId)
                {
                    return answer;
                }
            }
            throw new TimeoutException("no answer with function " + functionId);
        }

        public static int ErrorCode(UIResponse answer)
        {
            Assert.False(answer.isSuccess);
            return DataUtil.ProtoBufDeserialize<UIErrorMessageR>(answer.Data).errorCode;
        }
    }
}
