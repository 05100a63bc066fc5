// Stand-in for the host's plug-in service base: the host sets DataBackEvent to take the answers,
// hands requests to Request, and calls Open and Close.
using System;
using CommPlugin.Data;

namespace CommPlugin
{
    public abstract class Service
    {
        public Action<object, UIResponse> DataBackEvent;
        public event Action OnOpen;
        public event Action OnClose;

        public abstract void Request(object msg);

        public void Open()
        {
            OnOpen?.Invoke();
        }

        public void Close()
        {
            OnClose?.Invoke();
        }
    }
}
