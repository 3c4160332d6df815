// Plain stand-in for the MLAPI networking library: one process, no sockets.
using System;

namespace MLAPI.NetworkedVar
{
    public enum NetworkedVarPermission
    {
        Everyone,
        OwnerOnly
    }

    public class NetworkedVarSettings
    {
        public NetworkedVarPermission WritePermission;
    }

    // Both ends are this process: a value written is the value read everywhere, whatever the write permission.
    [Serializable]
    public class NetworkedVar<T>
    {
        public T Value;

        public NetworkedVar(T value) => Value = value;
        /// <summary>
        /// The settings are dropped here; MLAPI keeps them on the variable.
        /// </summary>
        public NetworkedVar(NetworkedVarSettings settings, T value) : this(value) { }
    }

    [Serializable]
    public class NetworkedVarBool : NetworkedVar<bool>
    {
        public NetworkedVarBool(bool value) : base(value) { }
        public NetworkedVarBool(NetworkedVarSettings settings, bool value) : base(settings, value) { }
    }

    [Serializable]
    public class NetworkedVarInt : NetworkedVar<int>
    {
        public NetworkedVarInt(int value) : base(value) { }
    }
}
