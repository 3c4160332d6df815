/*
 * Destroys its GameObject in the first frame the NetworkingManager reports being a client.
 */
using UnityEngine;
using MLAPI;
using MLAPI.Connection;

public class LogicDestructor : MonoBehaviour
{
    void Update()
    {
        if (NetworkingManager.Singleton.IsClient)
        {
            Destroy(gameObject);
        }
    }

}
