using UnityEngine;
using MLAPI;
using MLAPI.NetworkedVar;

//Handles a door's state and appearance.
public class Door : NetworkedBehaviour
{
    //The initial state of the door.
    public bool mIsOpen;
    //Local version of the synced variable (isOpen)
    private bool localIsOpen;
    //The renderer for the closed door.
    public SpriteRenderer mClosedSprite;
    //The renderer for the open door.
    public SpriteRenderer mOpenSprite;

    private soundController soundController;

    /// <summary>
    /// Everyone may write this flag, so a switch on any peer can toggle the door; Update mirrors
    /// remote changes.
    /// </summary>
    private NetworkedVarBool networkedIsOpen = new NetworkedVarBool(new NetworkedVarSettings { WritePermission = NetworkedVarPermission.Everyone }, false);

    private void Start()
    {
        // Seeds the synced value from the inspector state before the host spawns the object.
        networkedIsOpen.Value = mIsOpen;
        localIsOpen = mIsOpen;
        if (IsHost)
            GetComponent<NetworkedObject>().Spawn();
        soundController = GameObject.Find("SoundManager").GetComponent<soundController>();
        Debug.Log("Door is open? " + localIsOpen.ToString());
        UpdateSprite(false);
    }

    void Update()
    {
        // Each change to the synced flag, local or remote, is copied to localIsOpen and redrawn
        // once.
        if (localIsOpen != networkedIsOpen.Value)
        {
            localIsOpen = networkedIsOpen.Value;
            UpdateSprite(true);
        }
    }

    /// <summary>
    /// Shows exactly one of the two sprites, chosen by localIsOpen rather than the synced value.
    /// </summary>
    private void UpdateSprite(bool playSound)
    {
        Debug.Log("UpdateSprite / Door is open? " + localIsOpen.ToString());
        if (localIsOpen)
        {
            mClosedSprite.gameObject.SetActive(false);
            mOpenSprite.gameObject.SetActive(true);
        }
        else
        {
            mClosedSprite.gameObject.SetActive(true);
            mOpenSprite.gameObject.SetActive(false);
        }
    }

    //Triggers the door's state when a switch is activated.
    public void OnSwitchTrigger()
    {
        networkedIsOpen.Value = !networkedIsOpen.Value;
        UpdateSprite(true);
    }
}
