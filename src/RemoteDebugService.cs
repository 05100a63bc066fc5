/*
 * Hosts the remote-debug feature as a Service component. The constructor builds and initialises a
 * ClientRequestHandler and then configures log4net. Each request the host passes to Request is
 * cast to UIRequest and forwarded to that handler, which answers through this service's
 * DataBackEvent.
 */
using System.IO;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Handlers;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Utils;
using CommPlugin;
using CommPlugin.Data;
using log4net;
using log4net.Config;

namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug
{
    public class RemoteDebugService : Service, IComponentConfig
    {
        private ClientRequestHandler _clientRequestHandler;
        private IAppContext _appContext;
        
        public string ComponentName { get; private set; }
        public string ComponentVersion { get; private set; }
                                                            
        /// <summary>
        /// Called by the host to register. It hands back this same instance as the component and
        /// records the name and the version read from the assembly.
        /// </summary>
        public void ComponentRegister(IAppContext context, out Service component)
        {
            _appContext = context;
            ComponentName = "RemoteDebugService";
            ComponentVersion = AssemblyUtil.GetCurrentVersion();
            component = this;
        }
        
        private static readonly ILog _logger = LogManager.GetLogger(typeof(RemoteDebugService));
        
        /// <summary>
        ///  对外提供初始化服务策略方法
        /// 初始化服务的业务服务策略
        /// </summary>
        public RemoteDebugService()
        {
            Init();
            OnOpen += () => { _logger.Info("Analysis service instance started."); };
            OnClose += () => { _logger.Info("Analysis service instance closed."); };
        }
        
        /// <summary>
        /// 完成服务初始化方法
        /// </summary>
        public void Init()
        {
            // The handler's Init runs before InitializeRemoteDebugLogger, so anything logged
            // during it happens before the log file property and XML configuration are set.
            _clientRequestHandler = new ClientRequestHandler(this);
            _clientRequestHandler.Init();
            InitializeRemoteDebugLogger();
        }

        private void InitializeRemoteDebugLogger()
        {
            // The LogFileName property is set before XmlConfigurator reads the XML, so the
            // configuration can refer to it when it loads.
            GlobalContext.Properties["LogFileName"] =
                CommonUtil.GetRemoteDebugLogsFilePath();
            XmlConfigurator.Configure(new FileInfo(CommonUtil.GetGlobalRemoteDebugLogConfigPath()));
        }
        
       

        /// <summary>
        /// 服务对外数据请求统一路由管理入口
        /// </summary>
        /// <param name="msg"></param>
        public   override  void Request(object msg)
        {
            // A message that is not a UIRequest makes this cast throw InvalidCastException here,
            // outside the handler's own try block.
            UIRequest request= (UIRequest)msg;
            _clientRequestHandler.HandleRequest(request);
        }
        
        public void HandleRequest(UIRequest request)
        {
            _clientRequestHandler.HandleRequest(request);
        }
    }
}
