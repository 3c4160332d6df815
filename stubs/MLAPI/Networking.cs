// Plain stand-in for the MLAPI networking library: one process, no sockets.
using System;
using System.Collections.Generic;
using System.Net;
using MLAPI.Connection;
using MLAPI.Transports.UNET;
using UnityEngine;

namespace MLAPI
{
    public class SocketTasks
    {
        public bool Success;
    }

    public class NetworkingManager : MonoBehaviour
    {
        public static NetworkingManager Singleton { get; private set; }

        public GameObject PlayerPrefab;
        public bool IsHost { get; private set; }
        public bool IsServer { get; private set; }
        public bool IsClient { get; private set; }
        public List<NetworkedClient> ConnectedClientsList { get; } = new List<NetworkedClient>();
        internal NetworkedClient LocalClient;

        void Awake()
        {
            Singleton = this;
        }

        // This process is the host: server and client at once; its own client connects and gets its player object.
        public SocketTasks StartHost()
        {
            IsHost = IsServer = IsClient = true;
            LocalClient = Connect();
            return new SocketTasks { Success = true };
        }

        // Starts when the transport's address is an IP address; no host answers in this process.
        public SocketTasks StartClient()
        {
            IsClient = IPAddress.TryParse(GetComponent<UnetTransport>().ConnectAddress, out _);
            return new SocketTasks { Success = IsClient };
        }

        // For the player: the other machine's client connects to this host; its player object is not local.
        public NetworkedClient ConnectRemoteClient() => IsServer ? Connect() : null;

        NetworkedClient Connect()
        {
            GameObject player = Instantiate(PlayerPrefab, Vector3.zero, Quaternion.identity);
            player.SetActive(true);
            var client = new NetworkedClient { PlayerObject = player.GetComponent<NetworkedObject>() };
            client.PlayerObject.Spawn();
            ConnectedClientsList.Add(client);
            return client;
        }

        public void StopHost() => Stop();
        public void StopClient() => Stop();
        public void StopServer() => Stop();

        void Stop()
        {
            foreach (NetworkedClient client in ConnectedClientsList)
                Destroy(client.PlayerObject.gameObject);
            ConnectedClientsList.Clear();
            LocalClient = null;
            IsHost = IsServer = IsClient = false;
        }
    }

    public class NetworkedObject : MonoBehaviour
    {
        public bool IsSpawned { get; private set; }
        /// <summary>
        /// Marks spawned on any end, while MLAPI's Spawn throws unless it is called on the server.
        /// </summary>
        public void Spawn() => IsSpawned = true;
    }

    public class NetworkedBehaviour : MonoBehaviour
    {
        public bool IsHost => NetworkingManager.Singleton.IsHost;
        public bool IsLocalPlayer => NetworkingManager.Singleton.LocalClient?.PlayerObject.gameObject == gameObject;

        // Both ends are this process: the method runs here.
        public void InvokeServerRpc(Action method) => method();
        public void InvokeClientRpcOnEveryone<T>(Action<T> method, T value) => method(value);
    }
}

namespace MLAPI.Connection
{
    public class NetworkedClient
    {
        public NetworkedObject PlayerObject;
    }
}

namespace MLAPI.Messaging
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ServerRPC : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRPC : Attribute { }
}

namespace MLAPI.Transports.UNET
{
    public class UnetTransport : MonoBehaviour
    {
        public string ConnectAddress;
    }
}
