// Stand-in for the host's connection base: frames in, frames out.
namespace BRIVONOR.Toolchain.IO
{
    public abstract class Connecter
    {
        public delegate void DataReceived(object sender, byte[] data);

        public abstract event DataReceived ReceivedEvent;

        public abstract bool Init(string ip, int port);

        public abstract bool SendData(byte[] data);

        public abstract void SetExtraParam(byte[] heartData, byte[] connectData);

        public abstract void Close();
    }
}
