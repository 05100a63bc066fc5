#!/bin/bash
# Stand-in for the board's SSH side (a device): Debian's openssh-server on 127.0.0.1:22 with a
# password login (user "board", password "board"), and sshpass for the service's scp. Run as root;
# safe to run twice.
set -e
if [ ! -x /usr/sbin/sshd ] || [ ! -x /usr/bin/sshpass ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q openssh-server sshpass
fi
id board >/dev/null 2>&1 || useradd -m -s /bin/bash board
echo board:board | chpasswd
mkdir -p /run/sshd
ssh-keygen -A
# Start sshd unless one already listens here: one seen by pgrep may be in another network namespace.
(exec 3<>/dev/tcp/127.0.0.1/22) 2>/dev/null || /usr/sbin/sshd -o ListenAddress=127.0.0.1 -o PasswordAuthentication=yes
