/*
 * Bridges UI debug requests to a remote debug server over TCP, and to the board over SSH/SCP.
 * HandleRequest dispatches each UI request by function id to a Do method, which either answers at
 * once or sends a protobuf request through the connector. Server replies arrive in
 * TcpReceivedEvent, which routes them by service and function id to a Back method that answers the
 * UI through the service's DataBackEvent. Init must run first, and DoConnectBoard opens the link.
 * Starting a task is a chain: DoStartDebug sends a checksum check, BackCheckTargetFile sends the
 * start, and BackStartDebug stores the pid that input, output, status and stop requests reuse.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Config;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Utils;
using BRIVONOR.Toolchain.IO;
using BRIVONOR.Toolchain.IO.Tcp;
using CommPlugin;
using CommPlugin.Data;
using log4net;
using ProtoBuf;

namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Handlers
{
    internal class ClientRequestHandler
    {
        
        /// <summary>
        /// Created in Init, opened by DoConnectBoard through its Init(ip, port) call, and closed by
        /// BackStopDebug.
        /// </summary>
        private Connecter _connector;
        private readonly Service _service;
        private ScpHelper _scpHelper;
        /// <summary>
        /// Latest UI request seen by HandleRequest. Replies that cannot be tied to their own
        /// request, such as unparseable server data or an unknown function id, answer against it.
        /// </summary>
        private UIRequest  _uirequest;
        /// <summary>
        /// Parameters of the last StartDebug request, kept between DoStartDebug and the later
        /// BackCheckTargetFile. A second StartDebug that arrives before the check reply overwrites
        /// them.
        /// </summary>
        private StartDebugS _startParam;
        
        /// <summary>
        /// Pid of the running debug task, set by BackStartDebug or BackStartDebugPid and read by
        /// the input, output and stop requests. It stays 0 until a start succeeds.
        /// </summary>
        private int _pid;
        
        private static readonly ILog _logger = LogManager.GetLogger(typeof(ClientRequestHandler));
        public ClientRequestHandler(Service service)
        {
            _service = service;
        }

        private GlobalConfiguration _globalConfiguration;
        /// <summary>
        /// Written by BackStartProcess from TcpReceivedEvent while DoConnectBoard polls it in a
        /// sleep loop. It is volatile so that each poll reads the latest value.
        /// </summary>
        private volatile bool _danbanStatus;
        
        /// <summary>
        /// Receives every packet from the connector. Two text markers are checked first. The bytes
        /// are then parsed as a UIResponse, whose ids seed a fresh UIRequest that addresses the UI
        /// reply. For service 7 that function id is rewritten to the UI-side id before the matching
        /// Back method runs.
        /// </summary>
        private void TcpReceivedEvent( object sender, byte[] data)
        {
            UIResponse res = new UIResponse();
            UIRequest re = new UIRequest();
            // The decoded text serves only the marker checks and console output; the protobuf
            // parse below reads the raw bytes.
            string result = Encoding.Default.GetString(data);
            
            // Packets equal to the text disconnect or connected are not parsed as responses and
            // are dropped here.
            if (result=="disconnect")
            {
              return;
            }
            else if (result=="connected")
            {
                return;
            }
            
            try
            {
                Console.WriteLine(result);
                res = ProtoBuf.Serializer.Deserialize<UIResponse>(new MemoryStream(data));
            
                re.functionId = res.functionId;
                re.messageId = res.messageId;
                re.serviceId = res.serviceId;
                Console.WriteLine("funcid:"+res.functionId+ " messageid:"+res.messageId+ " serviceid:"+res.serviceId);
            }catch (Exception e)
            {
               
                // A parse failure answers the latest UI request with -3001, because the broken
                // packet carries no usable ids of its own.
                _service?.DataBackEvent(this,
                    UIMessageUtil.PackResponse(_uirequest,
                     false, UIMessageUtil.PackErrorMessage(-3001,"parse server data is error")));
                _logger.Error("解析服务器返回的数据异常",e);
                return;
            }
           Console.WriteLine("接受返回数据 serverid:"+res.serviceId.ToString()+ " funcid:"+ res.functionId.ToString());
            // Only service 7 is routed by function id. Service 0 with function 1 matches the ids
            // of the request packed in Init. Any other combination is ignored without a reply.
            if (res.serviceId == 7)
            {
                switch ((ControllerMessageType)res.functionId)
                {
                    case ControllerMessageType.StartDebugTask:
                    {
                        re.functionId = (int)DebugMessageType.StartDebug;
                       BackStartDebug(re,res );
                       break;
                    }
                    case ControllerMessageType.StopDebugTask:
                    {
                        re.functionId = (int)DebugMessageType.StopDebug;
                        BackStopDebug(re,res );
                        break;
                    }
                    case ControllerMessageType.CheckTargetFile:
                    {
                        // The target-file check is an inner step of a UI StartDebug, so its reply
                        // is addressed as StartDebug.
                        re.functionId = (int)DebugMessageType.StartDebug;
                        BackCheckTargetFile(re,res );
                        break;
                    }
                    case ControllerMessageType.DebugTaskStatus:
                    {
                        // Status and output replies get the literal function ids 7 and 10 instead
                        // of a DebugMessageType cast.
                        re.functionId = 7;
                        BackDebugStatus(re,res );
                        break;
                    }
                    case ControllerMessageType.StartDebugTaskPid:
                    {
                        re.functionId = (int)DebugMessageType.StartDebugPid;
                        BackStartDebugPid(re,res );
                        break;
                    }
                    case ControllerMessageType.DebugTaskOutput:
                    {
                        re.functionId = 10;
                        BackDebugTaskOutput(re,res );
                        break;
                    }
                    default:
                    {
                        // An unknown function id under service 7 answers the latest UI request
                        // with -3002.
                        _service?.DataBackEvent(this,
                             UIMessageUtil.PackResponse(_uirequest,
                               false, UIMessageUtil.PackErrorMessage(-3002,"error funcid from server")));
                        _logger.Error($"服务器返回异常funcid:{res.functionId}");
                        break;
                    }
                }
            }else if (res.serviceId == 0 && res.functionId == 1)
            {
                
                BackStartProcess(re,res);
            }
        }
        
        /// <summary>
        /// Must run before HandleRequest. It loads the config and creates the connector and SCP
        /// helper that the Do methods use, but it does not call the connector's Init. The
        /// start-process request packed here with service 0 and function 1 goes to the connector as
        /// its second extra parameter. Its reply comes back through TcpReceivedEvent to
        /// BackStartProcess, which DoConnectBoard waits on.
        /// </summary>
        public void Init()
        {
            _globalConfiguration = GlobalConfiguration.Load(CommonUtil.GetRemoteDebugConfigFilePath());
            _connector=new TcpClientConnector();
            _scpHelper = new ScpHelper();
            StartProcessS param = new StartProcessS();
            param.servicesId = 7;
            
            MemoryStream tt = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize<StartProcessS>(tt,param);
             var data = UIMessageUtil.PackRequest(0, 1, 0,  tt.ToArray());
             _connector.SetExtraParam( null, data);
            // Subscribing here routes every packet on the link that DoConnectBoard opens later to
            // TcpReceivedEvent.
            _connector.ReceivedEvent += new Connecter.DataReceived(TcpReceivedEvent);
         
        }
       

        /// <summary>
        /// Dispatches by function id, and a type with no case is ignored without any reply. An
        /// exception thrown by a Do method becomes a -3003 reply. Errors in later server replies
        /// are handled in TcpReceivedEvent instead.
        /// </summary>
        public void HandleRequest( UIRequest request)
        {
          
            _logger.Info("Received Client Request " + request.ToString());
            // Stored before dispatch so that replies failing without their own ids still have a
            // request to answer.
            _uirequest = request;
            var messageType = (DebugMessageType)request.functionId;

            try
            {
                switch (messageType)
                {
                    case DebugMessageType.CompileCommand:
                    {
                        DoCompileCommand(request);
                        break;
                    }
                    case DebugMessageType.SendFiles:
                    {
                        DoSendFiles(request);
                        break;
                    }
                    case DebugMessageType.StartDebug:
                    {
                        DoStartDebug(request);
                        break;
                    }
                    case DebugMessageType.StopDebug:
                    {
                        DoStopDebug(request);
                        break;
                    }
                    case DebugMessageType.GetDebugConfig:
                    {
                        DoGetDebugConfig(request);
                        break;
                    }
                    case DebugMessageType.ConnectBoard:
                    {
                        DoConnectBoard(request);
                        break;
                    }
                    case DebugMessageType.StartDebugPid:
                    {
                        DoStartDebugPid(request);
                        break;
                    }
                    case DebugMessageType.DebugInput:
                    {
                        DoDebugTaskInput(request);
                        break;
                    }
                   
                }
            }
            catch (Exception e)
            {
                _service?.DataBackEvent(this,
                    UIMessageUtil.PackResponse(_uirequest,
                        false, UIMessageUtil.PackErrorMessage(-3003,"业务异常")));
                _logger.Error("业务处理异常", e);
            }
        }
        
        /// <summary>
        /// Writes the current _globalConfiguration to the config file. Exceptions reach the caller,
        /// and DoConnectBoard turns them into -3004.
        /// </summary>
        public void DoSetGlobalConfig(GlobalConfiguration config)
        {
            _globalConfiguration.Flush(CommonUtil.GetRemoteDebugConfigFilePath());
        }

        /// <summary>
        /// Forwards one input line to the task identified by _pid. A failed send is only logged,
        /// and the UI gets no reply in either case.
        /// </summary>
        public void DoDebugTaskInput(UIRequest request)
        {
            var message = DataUtil.ProtoBufDeserialize<DebugInputS>(request.Data);
            DebugTaskInputS debugTaskInputS = new DebugTaskInputS();
            debugTaskInputS.inputLine=message.inputLine;
            debugTaskInputS.servicesId=7;
            debugTaskInputS.taskPid = _pid;
            var tt = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize<DebugTaskInputS>(tt,debugTaskInputS);
            _logger.Info("输入inputline:"+message.inputLine+"serverid:"+7.ToString()+ " pid:"+_pid.ToString()); 
            var data = UIMessageUtil.PackRequest(7, (int)ControllerMessageType.DebugTaskInput, 0,  tt.ToArray());
            if (!_connector.SendData(data)) 
            { _logger.Error("发送数据失败");}
         
        }

        /// <summary>
        /// Sends a start request for a target pid to the server. No UI reply is sent here; the
        /// answer arrives later through BackStartDebugPid.
        /// </summary>
        public void DoStartDebugPid(UIRequest request)
        {
            var message = DataUtil.ProtoBufDeserialize<StartDebugPidS>(request.Data);
            StartDebugTaskPidS startDebugTaskPidS = new StartDebugTaskPidS();
            startDebugTaskPidS.clientIp=message.clientIp;    
            startDebugTaskPidS.Port = message.Port;
            startDebugTaskPidS.targetPid = message.targetPid;
            MemoryStream tt = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize<StartDebugTaskPidS>(tt,startDebugTaskPidS);
            var data =  UIMessageUtil.PackRequest(7, (int)ControllerMessageType.StartDebugTaskPid, 0, tt.ToArray());
            _connector.SendData(data);
            
        }
        /// <summary>
        /// Saves the new server address and credentials, opens the TCP link, checks the board over
        /// SSH on port 22, and then waits for BackStartProcess to set _danbanStatus. Each stage
        /// returns its own error code, except that the TCP failure and the wait timeout both use
        /// -3005. The config is saved even when a later stage fails.
        /// </summary>
        public void DoConnectBoard(UIRequest request)
        {
            var message = DataUtil.ProtoBufDeserialize<ConnectBoardS>(request.Data);
            _globalConfiguration.ServerIp = message.ServerIp;
            _globalConfiguration.UserName = message.UserName;
            _globalConfiguration.PassWord = message.PassWord;
            try
            {
                DoSetGlobalConfig(_globalConfiguration);
            }
            catch
            {
                _service?.DataBackEvent(this,
                    UIMessageUtil.PackResponse(request,
                        false, UIMessageUtil.PackErrorMessage(-3004,"save config error")));

                return;
            }          
            // Cleared before connecting, so only a reply that arrives after this connect can let
            // the wait below succeed.
            _danbanStatus = false;
            if (!_connector.Init(_globalConfiguration.ServerIp, _globalConfiguration.ServerPort))
            {
                Console.WriteLine("error connect server!!!");
                
                _service?.DataBackEvent(this,
                    UIMessageUtil.PackResponse(request,
                        false, UIMessageUtil.PackErrorMessage(-3005,"server is not connected!!")));

                return;
            }
           
          
            //验证connectboard
            _scpHelper.Init(_globalConfiguration.UserName,_globalConfiguration.PassWord, _globalConfiguration.ServerIp, 22);
          
            //查看开发板isready
            if (!_scpHelper.ConnectServer())
            {
                Console.WriteLine("error connect board!!!");
              
                _service?.DataBackEvent(this,
                    UIMessageUtil.PackResponse(request,
                        false, UIMessageUtil.PackErrorMessage(-3006,"board is not connected!!")));

                return;
            }
            else
            {
                // 100 polls of 100 ms give about 10 seconds. If the flag is true at the third
                // check, the loop breaks with wait at 98 and the timeout branch is skipped.
                int wait = 100;
                while (wait>0)
                {
                    if (_danbanStatus)
                    {
                        break;
                    }
                    Thread.Sleep(100);

                    wait -= 1;
                }

                if (wait <= 0)
                {
                    _service?.DataBackEvent(this,
                        UIMessageUtil.PackResponse(request,
                         false, UIMessageUtil.PackErrorMessage(-3005,"Single board is not connected"))); 
                    _logger.Error("Single board is not connected");
                    return;
                }

                // Success carries the one-byte 0xAA payload that the plain success replies in this
                // class share.
                _service?.DataBackEvent(this,UIMessageUtil.PackResponse(request,true, new byte[]{0xAA}));
            }
        }
        
        /// <summary>
        /// Returns the stored server IP, user name and password as a GetDebugConfigR; the server
        /// port is not included.
        /// </summary>
        public void DoGetDebugConfig(UIRequest request)
        {
            GetDebugConfigR getDebugConfigR =new GetDebugConfigR();
            getDebugConfigR.ServerIp = _globalConfiguration.ServerIp;
            getDebugConfigR.PassWord = _globalConfiguration.PassWord;
            getDebugConfigR.UserName = _globalConfiguration.UserName;
            byte[] data = DataUtil.ProtoBufSerialize<GetDebugConfigR> (getDebugConfigR);
            _service?.DataBackEvent(this,
                UIMessageUtil.PackResponse(request,
                    true, data));
        }
        /// <summary>
        /// Runs the compile command in the given directory and waits for it; exit code 0 is
        /// success.
        /// </summary>
        public void DoCompileCommand(UIRequest request)
        {
            var message = DataUtil.ProtoBufDeserialize<CompileCommandS>(request.Data);

            string strOutput = "";
            string strOutError = "";
            int exitCode = CommandUtil.RunCmdAndWait2(message.CompileCommand, message.Path,ref strOutput, ref strOutError);
            
            if (exitCode == 0)
            {
                _service?.DataBackEvent(this,
                    UIMessageUtil.PackResponse(request,
                        true, new byte[]{0xAA}));
           
            }
            else
            {
                _logger.Error("执行命令后的异常."+strOutError+".");
                _logger.Error("执行命令后的结果."+strOutput+".");
                //没有真正抛出异常输出
                if (strOutError.Equals("")||strOutError.Equals("\r\n")||strOutError.Equals("\n"))
                {
                    // A non-zero exit with empty stderr, or stderr that is only a line break,
                    // still counts as success. Exit 1 with stderr "\n" replies 0xAA, while exit 2
                    // with error text replies -3007 carrying that text.
                    _service?.DataBackEvent(this,
                        UIMessageUtil.PackResponse(request,
                            true, new byte[]{0xAA}));

                    return;
                }
               
                _service?.DataBackEvent(this,
                    UIMessageUtil.PackResponse(request,
                        false, UIMessageUtil.PackErrorMessage(-3007,strOutError)));

            }

        }

        /// <summary>
        /// Wraps a value in single quotes for a POSIX shell and turns each embedded quote into '\''
        /// (close, escaped quote, reopen). So it's becomes 'it'\''s', and null becomes ''.
        /// </summary>
        private static string QuoteShellArg(string value)
        {
            return "'" + (value ?? "").Replace("'", "'\\''") + "'";
        }

        /// <summary>
        /// Copies each file to the board with sshpass and scp, one command per file, and stops at
        /// the first failure. Files copied before that failure stay on the board. An empty list
        /// replies -3008, a failing file replies -3009 with its local path, and 0xAA is sent only
        /// after all files succeed.
        /// </summary>
        public void DoSendFiles(UIRequest request)
        {
            var message = DataUtil.ProtoBufDeserialize<SendFilesS>(request.Data);
            //直接调用scphelp执行发送命令
            Console.WriteLine("进入发送");
            if (message.Files.Count==0)
            {
                _service?.DataBackEvent(this,
                    UIMessageUtil.PackResponse(request,
                     false, UIMessageUtil.PackErrorMessage(-3008,"send file is null")));
                _logger.Error("send file error.");
                return;
            }

            try
            {
                string output = "";
                string stroutError = "";
                string cmd = "";
                string applicationBase = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                Console.WriteLine("路径:" + applicationBase);
                foreach (var t in message.Files)
                {
                    // The remote target user@host:boardPath is quoted as one argument, so a board
                    // path with spaces stays whole on the local shell. An empty password is passed
                    // to sshpass as a literal ''.
                    if (_globalConfiguration.PassWord.Equals(""))
                    {
                        cmd = applicationBase + "/Meta/remotedebug/sshpass -p " + "''" + $" scp -o StrictHostKeyChecking=no " + QuoteShellArg(t.LocalPath) + " " +
                              QuoteShellArg(_globalConfiguration.UserName + "@" + _globalConfiguration.ServerIp + ":" + t.BoardPath);
                    }
                    else
                    {
                        cmd = applicationBase + "/Meta/remotedebug/sshpass -p " + QuoteShellArg(_globalConfiguration.PassWord) + $" scp -o StrictHostKeyChecking=no "  + QuoteShellArg(t.LocalPath) + " " +
                              QuoteShellArg(_globalConfiguration.UserName + "@" + _globalConfiguration.ServerIp + ":" + t.BoardPath);
                    }
                    // The quoted password is replaced by '***' only in the text that is printed
                    // and logged; the unmasked cmd is the one executed.
                    string maskedCmd = _globalConfiguration.PassWord.Equals("")
                        ? cmd
                        : cmd.Replace(QuoteShellArg(_globalConfiguration.PassWord), "'***'");
                    Console.WriteLine(maskedCmd);
                    _logger.Info("路径:" + maskedCmd);
                    CommandUtil.RunCmdAndWait(cmd,ref output, ref stroutError);
                    Console.WriteLine("输出:"+output+" 错误:"+stroutError);
                    // Stderr that is empty, only a line break, or contains Warning counts as
                    // success, so a warning from ssh does not stop the copy. Any other stderr text
                    // fails this file.
                    if (!stroutError.Equals("")&&!stroutError.Equals("\r\n")&&!stroutError.Equals("\n")&&!stroutError.Contains("Warning"))
                    {
                        _service?.DataBackEvent(this,
                            UIMessageUtil.PackResponse(request,
                             false, UIMessageUtil.PackErrorMessage(-3009,"send file failed: "+ t.LocalPath))); 
                        _logger.Error("send file error."+t.LocalPath);
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("上传异常:"+e.Message);
                _service?.DataBackEvent(this,
                    UIMessageUtil.PackResponse(request,
                     false, UIMessageUtil.PackErrorMessage(-3009,"send file failed")));
                _logger.Error("send file error.", e);
                return;
            }
            _service?.DataBackEvent(this,
                UIMessageUtil.PackResponse(request,
                    true, new byte[]{0xAA}));

        }
        
        /// <summary>
        /// First step of starting a debug task. It hashes the local file with MD5 and sends the
        /// hash with the board path to the server. No UI reply is sent here; the answer arrives
        /// through BackCheckTargetFile.
        /// </summary>
        public void  DoStartDebug(UIRequest request)
        {
            // Kept in a field because BackCheckTargetFile needs the port, board path and
            // parameters after the server replies.
            _startParam = DataUtil.ProtoBufDeserialize<StartDebugS>(request.Data);

            string md5 = DataUtil.GetMD5HashFromFile(_startParam.LocalFilePath);
            CheckTargetFileS checkTargetFileS = new CheckTargetFileS();
            checkTargetFileS.Md5sum = md5;
            checkTargetFileS.targetFile=_startParam.BoardFilePath;
            MemoryStream tt = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize<CheckTargetFileS>(tt,checkTargetFileS);
            var data = UIMessageUtil.PackRequest(7, (int)ControllerMessageType.CheckTargetFile, 0,  tt.ToArray());
            _connector.SendData(data);
            
        }
        

        /// <summary>
        /// Stops the task identified by _pid. The UI reply and the connection close happen in
        /// BackStopDebug when the server answers.
        /// </summary>
        public void DoStopDebug(UIRequest request)
        {
            StopDebugTaskS stopDebugTaskS = new StopDebugTaskS();
            stopDebugTaskS.Pid = _pid;
            stopDebugTaskS.servicesId = 7;
            MemoryStream tt = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize<StopDebugTaskS>(tt,stopDebugTaskS);
            var data = UIMessageUtil.PackRequest(7, (int)ControllerMessageType.StopDebugTask, 0,  tt.ToArray());
            _connector?.SendData(data);
            _logger.Info("发送停止");
            
            
        }

 
        public void BackStopDebug(UIRequest request, UIResponse back)
        {
            _service?.DataBackEvent(this,UIMessageUtil.PackResponse(request,back.isSuccess, new byte[]{0xAA}));
            // Ends the link that DoConnectBoard opened, and DoConnectBoard is the only shown place
            // that opens it again.
            _connector?.Close();
            _logger.Info($"停止调试pid:{_pid}");
        }
     
        /// <summary>
        /// On a successful check reply, sends the start request built from _startParam, and its
        /// reply goes to BackStartDebug. A failed check replies -3010 and starts nothing.
        /// </summary>
        public void BackCheckTargetFile(UIRequest request, UIResponse back)
        {
           Console.WriteLine("开始进入校验逻辑");
           if (back.isSuccess)
           {
               Console.WriteLine("校验成功");
               StartDebugTaskS startDebugTaskS = new StartDebugTaskS();
               // clientIp is filled from _startParam.ServerIp, and targetFile from the board path
               // that was just checked.
               startDebugTaskS.clientIp=_startParam.ServerIp;
               startDebugTaskS.Port=_startParam.Port;
               startDebugTaskS.targetFile=_startParam.BoardFilePath;
               startDebugTaskS.Parameter = _startParam.ParamerStr;
               MemoryStream tt = new System.IO.MemoryStream();
               ProtoBuf.Serializer.Serialize<StartDebugTaskS>(tt,startDebugTaskS);
               var data = UIMessageUtil.PackRequest(7, (int)ControllerMessageType.StartDebugTask, 0,  tt.ToArray());
               _connector.SendData(data);
           }
           else
           {
               Console.WriteLine("校验失败");
               _service?.DataBackEvent(this,UIMessageUtil.PackResponse(request,false,UIMessageUtil.PackErrorMessage(-3010,"file transport error")));
               _logger.Error($"校验文件失败:{back.functionId}");
           }
        }

        /// <summary>
        /// Successful status replies produce nothing; only a failure reaches the UI, as -3011.
        /// </summary>
        public void BackDebugStatus(UIRequest request, UIResponse back)
        {
            if (!back.isSuccess)
            {
                _service?.DataBackEvent(this,UIMessageUtil.PackResponse(request,false,UIMessageUtil.PackErrorMessage(-3011,"debug server heart is error")));
                _logger.Error($"server调试心跳异常:{back.functionId}");
            }
        }
        
        /// <summary>
        /// Packs an output request for the current _pid and hands it to the connector as the first
        /// extra parameter, so _pid must be set before the call.
        /// </summary>
        public void SendTaskOutput()
        {
            DebugTaskOutputS debugTaskOutputS = new DebugTaskOutputS();
            debugTaskOutputS.servicesId = 7;
            debugTaskOutputS.taskPid = _pid;
            var tt = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize<DebugTaskOutputS>(tt,debugTaskOutputS);
            var data = UIMessageUtil.PackRequest(7, (int)ControllerMessageType.DebugTaskOutput, 0,  tt.ToArray());
            _connector?.SetExtraParam( data, null);
        }
        
        /// <summary>
        /// On success, stores the new pid, hands the output and status requests to the connector,
        /// and replies 0xAA. On failure, the reply data is read as UIErrorMessageR and its text is
        /// passed on under -3012.
        /// </summary>
        public void BackStartDebug(UIRequest request, UIResponse back)
        {
            Console.WriteLine("进入等到开起任务后的心跳....");
            if (back.isSuccess)
            {
                var message = DataUtil.ProtoBufDeserialize<StartDebugTaskR>(back.Data);
                DebugTaskStatusS debugTaskRunning = new DebugTaskStatusS();
                debugTaskRunning.Pid=message.Pid;
                debugTaskRunning.servicesId = 7;
                // Assigned before SendTaskOutput because that method reads _pid to address the
                // output request.
                _pid = message.Pid;
                
                SendTaskOutput();
                
                var tt = new System.IO.MemoryStream();
                ProtoBuf.Serializer.Serialize<DebugTaskStatusS>(tt,debugTaskRunning);
                var data = UIMessageUtil.PackRequest(7, (int)ControllerMessageType.DebugTaskStatus, 0,  tt.ToArray());
                _connector?.SetExtraParam(data, null);
                //数据心跳一直持续.因此只有关闭调试任务时才关闭..
                _service?.DataBackEvent(this,UIMessageUtil.PackResponse(request,true,new byte[]{0xAA})); //启动调试成功
                
            }
            else
            {
                var errorInfo = DataUtil.ProtoBufDeserialize<UIErrorMessageR>(back.Data);
                _service?.DataBackEvent(this,UIMessageUtil.PackResponse(request,false,UIMessageUtil.PackErrorMessage(-3012,"start debug origin server error:"+errorInfo.errorStr)));
                _logger.Error($"开启调试server失败:{back.functionId}");
            }
        }
      
        
        /// <summary>
        /// Same flow as BackStartDebug for a task started by pid, except that it reads
        /// StartDebugTaskPidR; failures also use -3012.
        /// </summary>
        public void BackStartDebugPid(UIRequest request, UIResponse back)
        {
            if (back.isSuccess)
            {
                var message = DataUtil.ProtoBufDeserialize<StartDebugTaskPidR>(back.Data);
                DebugTaskStatusS debugTaskRunning = new DebugTaskStatusS();
                debugTaskRunning.Pid=message.Pid;
                debugTaskRunning.servicesId = 7;
                _pid = message.Pid;
                SendTaskOutput();
                var tt = new System.IO.MemoryStream();
                ProtoBuf.Serializer.Serialize<DebugTaskStatusS>(tt,debugTaskRunning);
                var data = UIMessageUtil.PackRequest(7, (int)ControllerMessageType.DebugTaskStatus, 0,  tt.ToArray());
                //数据心跳一直持续.因此只有关闭调试任务时才关闭..
                _connector?.SetExtraParam( data, null);
                _service?.DataBackEvent(this,UIMessageUtil.PackResponse(request,true,new byte[]{0xAA})); //启动调试成功
                
            }
            else
            {
                var errorInfo = DataUtil.ProtoBufDeserialize<UIErrorMessageR>(back.Data);
                _service?.DataBackEvent(this,UIMessageUtil.PackResponse(request,false,UIMessageUtil.PackErrorMessage(-3012,"start debug origin server error:"+errorInfo.errorStr)));
                _logger.Error($"开启调试server失败:{back.functionId}");
                
            }
            
        }

        /// <summary>
        /// Relays one output record to the UI as a DebugOutputR. Failed output replies are dropped
        /// without any UI reply.
        /// </summary>
        public void BackDebugTaskOutput(UIRequest request, UIResponse back)
        {
            if (back.isSuccess)
            {
                var outputinfo = DataUtil.ProtoBufDeserialize<DebugTaskOutputR>(back.Data);
                DebugOutputR debugOutputR = new DebugOutputR();
                debugOutputR.outputLine = outputinfo.outputLine;
                debugOutputR.outputNum = outputinfo.outputNum;
                debugOutputR.servicesId = outputinfo.servicesId;
                debugOutputR.taskPid = outputinfo.taskPid;
                _logger.Info("output back.:"+debugOutputR.outputLine+" num:"+debugOutputR.outputNum.ToString()+ " pid:"+debugOutputR.taskPid.ToString());     
                byte[] outbuffer = DataUtil.ProtoBufSerialize<DebugOutputR>(debugOutputR);
                _service?.DataBackEvent(this,UIMessageUtil.PackResponse(request,true,outbuffer)); 
                _logger.Info("返回输出内容命令结束");
            }
        }


        /// <summary>
        /// Copies the success flag of the start-process reply into _danbanStatus, which
        /// DoConnectBoard polls.
        /// </summary>
        public void BackStartProcess(UIRequest request, UIResponse back)
        {
            if (back.isSuccess)
            {
                _danbanStatus = true;
            }
            else
            {
                _danbanStatus = false;
            }
        }
    }
}
