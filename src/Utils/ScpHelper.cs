/*
 * Holds board login details set by Init and tests them by opening one SSH connection with SSH.NET;
 * without Init, the null host makes the client constructor throw, which ConnectServer reports as
 * false.
 */
using System;
using Renci.SshNet;

namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Utils
{
    internal class ScpHelper
    {
        private string _userName;
        private string _passWord;
        private string _ip;
        private int _port;

        public void Init(string userName, string passWord, string ip, int port)
        {
            _userName = userName;
            _passWord = passWord;
            _ip = ip;
            _port = port;
        }

        //用户名密码能登录开发板时返回true
        public bool ConnectServer()
        {
            try
            {
                // The client is disposed on leaving the method, so the connection serves only as a
                // check and closes right after.
                using var client = new SshClient(_ip, _port, _userName, _passWord);
                client.Connect();
                return client.IsConnected;
            }
            catch (Exception)
            {
                // Any failure, whether an unreachable host, a refused login or a bad argument,
                // becomes false, and the reason is lost.
                return false;
            }
        }
    }
}
